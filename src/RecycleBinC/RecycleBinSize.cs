/*
 * Builds a table of Recycle Bin settings per drive letter from the registry and can keep it
 * current from a background thread. GetBinSize reads each drive letter's device data from HKLM
 * MountedDevices and finds the volume GUID value with identical bytes. It then reads MaxCapacity
 * and NukeOnDelete for that GUID from the current user's BitBucket key. StartUpdateWhenChanged
 * stores the filter, dictionary and callback in static fields and starts a watcher that waits for
 * registry changes and reruns GetBinSize after each one.
 */
using System;
using System.Collections.Generic;
using Library;

namespace RecycleBinC
{
    internal class RecycleBinSize
    {
        /// <summary>
        /// One drive's entry: KeyCode holds its MountedDevices data and sGuid the matched volume
        /// GUID with braces. The two ints stay 0 when the per-volume key cannot be opened or a
        /// value is absent.
        /// </summary>
        internal class CBitBucketVolume
        {
            internal byte[] KeyCode;
            internal string sGuid;
            internal int MaxCapacity;
            internal int NukeOnDelete;
        }


        private const string csPathBitBucket = @"Software\Microsoft\Windows\CurrentVersion\Explorer\BitBucket\Volume";

        private static object oLockBinSize = new object();
        /// <summary>
        /// Settings the watcher passes to GetBinSize on each change; StartUpdateWhenChanged
        /// overwrites them even while a watcher runs, so it uses the latest values on its next
        /// notification.
        /// </summary>
        private static bool bExcept_;
        private static string sDrives_;
        private static Dictionary<char, CBitBucketVolume> dcSize_;

        private static System.Text.RegularExpressions.Regex regGuid = new System.Text.RegularExpressions.Regex(@"\{[^\}]+\}");
        private static System.Text.RegularExpressions.Regex regLetter = new System.Text.RegularExpressions.Regex(@"[A-Z]:$");
        private static System.Text.RegularExpressions.Regex regDrvsLetter = new System.Text.RegularExpressions.Regex(@"[A-Z]");

        internal delegate void DlgChanged();
        private static DlgChanged dlgChanged_ = null;
        private static System.Threading.Thread oThread = null;
        /// <summary>
        /// End of the 3-second window after the last watcher exception; a second exception inside
        /// it stops the watcher.
        /// </summary>
        private static DateTime dtException = DateTime.MinValue;

        /// <summary>
        /// Keeps only upper-case A to Z and leaves sDrives_ null when none remain, so "C:,d,E"
        /// becomes "CE" and "cd" becomes null; duplicates are kept.
        /// </summary>
        private static string sDriveLetters {
            set {
                sDrives_ = null;
                if (value != null) {
                    foreach (char cDrv in value) {
                        if (@"ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(cDrv) >= 0) {
                            sDrives_ += cDrv.ToString();
                        }
                    }
                }
            }
        }

        internal static void GetBinSize(bool bExcept, string sDrives, Dictionary<char, CBitBucketVolume> dcSize)
        {
            // Holds the lock for the whole rebuild, the filter included, so the watcher thread
            // and the caller never refill the same dictionary or filter at once.
            lock (oLockBinSize) {
                TestDriveLetters(bExcept, sDrives);
                dcSize.Clear();
                int i;
                Microsoft.Win32.RegistryKey oReg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\MountedDevices");
                string[] asReg = oReg.GetValueNames();
                foreach (string sRegValue in asReg) {
                    // A value name ending in a letter and a colon names a drive, and the letter is
                    // the second-to-last character.
                    if (regLetter.IsMatch(sRegValue)) {
                        char c = sRegValue[sRegValue.Length - 2];
                        // A null filter takes every drive; otherwise bExcept true skips the listed
                        // letters and false keeps only them. With "CD" and false, C gives false ==
                        // false and is kept, while E gives false == true and is skipped.
                        if (sDrives_ == null || bExcept == (sDrives_.IndexOf(c) < 0)) {
                            byte[] byData = (byte[])oReg.GetValue(sRegValue);
                            CBitBucketVolume oCBBV;
                            if (dcSize.TryGetValue(c, out oCBBV)) {
                                oCBBV.KeyCode = byData;
                            } else {
                                dcSize.Add(c, new CBitBucketVolume { KeyCode = byData });
                            }
                        }
                    }
                }

                // Letters without data are dropped before matching, because the comparison below
                // reads KeyCode.Length.
                List<char> lc = new List<char>();
                foreach (KeyValuePair<char, CBitBucketVolume> oKV in dcSize) {
                    if (oKV.Value.KeyCode == null) {
                        lc.Add(oKV.Key);
                    }
                }
                foreach (char c in lc) {
                    dcSize.Remove(c);
                }

                // Each GUID-named value is compared byte for byte with the unmatched drives of
                // equal length. The first full match takes the braced GUID and the search stops,
                // so a GUID goes to at most one drive.
                foreach (string sGuid in asReg) {
                    if (regGuid.IsMatch(sGuid)) {
                        byte[] byData = (byte[])oReg.GetValue(sGuid);
                        if (byData != null) {
                            int iCount = byData.Length;
                            foreach (KeyValuePair<char, CBitBucketVolume> oKV in dcSize) {
                                if (oKV.Value.sGuid == null && iCount == oKV.Value.KeyCode.Length) {
                                    for (i = 0; i < iCount; i++) {
                                        if (oKV.Value.KeyCode[i] != byData[i]) {
                                            break;
                                        }
                                    }
                                    if (i >= iCount) {
                                        oKV.Value.sGuid = regGuid.Match(sGuid).Value;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                oReg.Close();

                string sKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\BitBucket\Volume\{0}\";
                foreach (KeyValuePair<char, CBitBucketVolume> oKV in dcSize) {
                    oReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(string.Format(sKey, oKV.Value.sGuid));
                    if (oReg != null) {
                        oKV.Value.MaxCapacity = (int)oReg.GetValue("MaxCapacity", 0);
                        oKV.Value.NukeOnDelete = (int)oReg.GetValue("NukeOnDelete", 0);
                        oReg.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the shared settings first; when the watcher is alive it returns without starting
        /// a second thread.
        /// </summary>
        internal static void StartUpdateWhenChanged(bool bExcept, string sDrives, Dictionary<char, CBitBucketVolume> dcSize, DlgChanged dlgChanged)
        {
            bExcept_ = bExcept;
            lock (oLockBinSize) sDriveLetters = sDrives;
            dcSize_ = dcSize;
            dlgChanged_ = dlgChanged;
            if (oThread != null) {
                if (oThread.IsAlive) {
                    return;
                }
                if (RecycleBinC.bDevEnv) {
                    MsgBoxA.MBox("StartUpdateWhenChanged(): !oThread.IsAlive.\r\nThreadState: " + oThread.ThreadState.ToString());
                }
            }
            // A thread that has finished cannot be started again, so a new one is made.
            oThread = new System.Threading.Thread(Start);
            oThread.IsBackground = true;
            oThread.Start();
        }

        /// <summary>
        /// oThread stays set after the abort, so a later start finds a dead thread and creates a
        /// new one.
        /// </summary>
        internal static void StopUpdateWhenChanged()
        {
            if (oThread == null) {
                return;
            }
            if (oThread.IsAlive) {
                oThread.Abort();
            }
        }

        private static void Start()
        {
            Microsoft.Win32.RegistryKey oReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(csPathBitBucket);
            // RegNotifyChangeKeyValue needs the raw handle, which is read by reflection from
            // RegistryKey's non-public hkey field, or IntPtr.Zero if that field is not found.
            IntPtr hkey = ((System.Runtime.InteropServices.SafeHandle)typeof(Microsoft.Win32.RegistryKey).GetField("hkey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(oReg))?.DangerousGetHandle() ?? IntPtr.Zero;

            while (true) {
                try {
                    // Synchronous and watching the subtree, the call blocks until a value under
                    // Volume or any per-volume subkey is set. A nonzero result closes the key and
                    // ends the thread.
                    int iRet = NativeMethods.RegNotifyChangeKeyValue(hkey,
                        true,
                        NativeMethods.REG_NOTIFY_CHANGE.LAST_SET,
                        IntPtr.Zero,
                        false
                        );
                    if (iRet != 0) {
                        if (RecycleBinC.bDevEnv) {
                            MsgBoxA.MBox("SetUpdateWhenChanged(): RegNotifyChangeKeyValue() iRet: " + iRet.ToString());
                        }
                        oReg.Close();
                        break;
                    }
                } catch (Exception ee) {
                    // StopUpdateWhenChanged aborts the wait; the key is closed as the thread ends.
                    if (ee is System.Threading.ThreadAbortException) oReg.Close();
                    // Outside the development environment, an exception within 3 seconds of the
                    // previous one ends the thread; otherwise the window restarts and the wait is
                    // retried.
                    DateTime dtNow = DateTime.Now;
                    if (RecycleBinC.bDevEnv) {
                        MsgBoxA.MBox("Start(): RegNotifyChangeKeyValue() Exception: " + ee.ToString() + "\r\n" + ee.Message);
                    } else {
                        if (dtException > dtNow) {
                            oReg.Close();
                            break;
                        }
                        dtException = dtNow.AddSeconds(3);
                    }
                    continue;
                }
                // The callback runs on this background thread, not on the thread that started the
                // watcher.
                GetBinSize(bExcept_, sDrives_, dcSize_);
                if (dlgChanged_ != null) {
                    dlgChanged_();
                }
            }
        }

        /// <summary>
        /// bExcept true with no letters left after filtering throws; for example "cd" filters to
        /// null.
        /// </summary>
        private static void TestDriveLetters(bool bExcept, string sDrives)
        {
            sDriveLetters = sDrives;
            if (bExcept && sDrives_ == null) {
                throw new ArgumentException("bExceptがtrueでsDrivesがnullである。");
            }
        }
    }
}
