using System;
using System.IO;
using System.Runtime.InteropServices;

namespace RecycleBinC {
    /// <summary>
    /// GetShortcutTarget クラス
    /// </summary>
    /// <remarks>
    /// 指定したショートカットのファイルからリンク先のパスを取得する
    /// </remarks>
    /// <example>
    /// 使用例
    /// <code>
    /// public class ExampleClass
    /// {
    ///     GetShortcutTarget cGST;
    ///     string           sShortcut; //ショートカットファイルフルパス
    ///     string           sTarget;   //リンク先のフルパス
    ///     string           sError;
    /// 
    ///     public void ExampleMethod()
    ///     {
    ///         cGST = new GetShortcutTarget();
    ///         if ( cGST.bGetShortcutTarget( sShortcut, ref sTarget, out sError) ) {
    ///             MessageBox.Show(sTarget);
    ///         }
    ///         else {
    ///             MessageBox.Show(sError);
    ///         }
    ///         cGST.ReleaseResource();
    ///     }
    /// }
    /// </code>
    /// </example>
    class GetShortcutTarget {

        /// <summary>
        /// Microsoft.CSharp.RuntimeBinder.Binder の変数 oWsh定義
        /// </summary>
        /// <param name="変数 : oWsh">WScript.Shell を格納</param>
        internal dynamic oWsh;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 前処理を行います
        /// </remarks>
        internal GetShortcutTarget()
        {
            //シェルのGUID { 72C24DD5-D70A-438B-8A42-98424B88AFB8 }
            Guid GuidShell3 = new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8");

            //シェルのインスタンスを作成
            System.Type objShell = System.Type.GetTypeFromCLSID(GuidShell3);
            // A late-bound instance reached through dynamic, so every later member call on oWsh is
            // resolved at run time and fails only when made.
            oWsh = Activator.CreateInstance(objShell);
        }

        /// <summary>
        /// COM リソースを解放
        /// </summary>
        internal void ReleaseResource() {
            // Calling a member of oWsh after this throws, so the instance cannot be reused once
            // released.
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(oWsh);
        }


        /// <summary>
        /// ショートカットのファイルからリンク先のパスを取得する
        /// </summary>
        /// <remarks>
        /// 指定したショートカットのファイルからリンク先のパスを取得する
        /// </remarks>
        /// <param name="sShortcut">ショートカットのファイルフルパス</param>
        /// <param name="sTarget">ショートカットのリンク先フルパスをセットする変数</param>
        /// <param name="sError">エラーメッセージをセットする変数</param>
        /// <returns>成功時=true</returns>
        internal bool bGetShortcutTarget(string sShortcut, ref string sTarget, out string sError)
        {
            // The extension check comes first and ignores case, so "A.LNK" passes; a null path
            // throws here rather than giving an error message.
            if (Path.GetExtension(sShortcut).ToLower() != ".lnk")
            {
                sError = "指定されたファイルは、ショートカットではありません。\n" + sShortcut;
                return false;
            }

            // Checked only after the extension, so a missing file without the .lnk extension is
            // reported as not a shortcut.
            if (!File.Exists(sShortcut))
            {
                sError = "指定されたファイルがありません。\n" + sShortcut;
                return false;
            }

            //ショートカットのオブジェクト
            dynamic objShortcut = oWsh.CreateShortcut(sShortcut);
            // sTarget is assigned only on success; on either failure it keeps the caller's value.
            sTarget = objShortcut.TargetPath;

            // The shortcut object is released on every successful call, so repeated calls do not
            // hold one COM object per shortcut.
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(objShortcut);
            
            sError = "";
            return true;
        }
    }
}
