/*
 * Subscribes the process to Windows suspend and resume power notifications through
 * PowerRegisterSuspendResumeNotification. Callers pass either a plain bool handler, which
 * DeviceNotifyCallback wraps, or a raw callback routine that is registered as it stands. Both
 * public overloads set the full flag and then share one private registration path. All state lives
 * in static fields, so a later registration replaces the handler that the callback sees.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;

namespace Library
{
	internal static class SuspendResume
	{
		#region delegate

		internal delegate void dlOnSuspendResume(bool suspend);

		#endregion

		#region dynamic module field

		private static object onSuspendResume;
		/// <summary>
		/// devEnv turns on diagnostic message boxes for a failed registration and for unexpected
		/// event types. full records which overload was used, and so which delegate type
		/// onSuspendResume holds.
		/// </summary>
		private static bool devEnv, full;
		/// <summary>
		/// Keeps the delegate handed to native code reachable in a static field, so it is not
		/// garbage-collected while the registration is active.
		/// </summary>
		private static NativeMethods.DeviceNotifyCallbackRoutine devNotifyCb;

		#endregion
		#region internal Method

		internal static IntPtr RegisterNotification(dlOnSuspendResume method, bool dev, out int error)
		{
			full = false;
			return RegisterNotification((object)method, dev, out error);
		}

		internal static IntPtr RegisterNotification(NativeMethods.DeviceNotifyCallbackRoutine method, bool dev, out int error)
		{
			full = true;
			return RegisterNotification((object)method, dev, out error);
		}

		#endregion
		#region private Method

		private static IntPtr RegisterNotification(object method, bool dev, out int error)
		{
			onSuspendResume = method;
			devEnv = dev;
			var hr = IntPtr.Zero;

			// In full mode the caller's routine is registered directly and DeviceNotifyCallback is
			// never invoked. Otherwise the wrapper turns power events into bool calls.
			devNotifyCb = full
				? (NativeMethods.DeviceNotifyCallbackRoutine)onSuspendResume
				: DeviceNotifyCallback;

			var recipient = new NativeMethods.DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS {
				Callback = devNotifyCb
			};
			var pRecipient = Marshal.AllocHGlobal(Marshal.SizeOf(recipient));
			Marshal.StructureToPtr(recipient, pRecipient, false);

			var result = NativeMethods.PowerRegisterSuspendResumeNotification(
				NativeMethods.DEVICE_NOTIFY_CALLBACK, ref recipient, ref hr);

			Marshal.FreeHGlobal(pRecipient);

			// A nonzero result is the error code itself; error is 0 on success.
			error = (int)result;
			if (result != 0 && devEnv)
				MessageBox.Show(string.Format("RegisterSuspendResumeNotification() failed. {0}", error));

			// Returns the registration handle written into hr on success, or IntPtr.Zero on
			// failure.
			return (result != 0) ? IntPtr.Zero : hr;
		}

		#endregion

		#region callback Method

		private static int DeviceNotifyCallback(IntPtr context, int type, IntPtr setting)
		{
			bool? suspend;

			// Maps the power event type to a nullable flag: suspend gives true and automatic
			// resume gives false.
			switch (type)
			{
				case NativeMethods.PBT_APMSUSPEND:
					suspend = true;
					break;

				// Acknowledged without calling the handler, so a resume is reported only through
				// PBT_APMRESUMEAUTOMATIC.
				case NativeMethods.PBT_APMRESUMESUSPEND:
					return NativeMethods.ERROR_SUCCESS;

				case NativeMethods.PBT_APMRESUMEAUTOMATIC:
					suspend = false;
					break;

				default:
					if (devEnv)
						MessageBox.Show("DeviceNotifyCallback(): " +
							string.Format("type {0}, context 0x{1:X}, setting 0x{2:X}",
							type, context.ToInt64(), setting.ToInt64()));
					return NativeMethods.ERROR_SUCCESS;
			}

			// The cast holds only because this callback is registered in non-full mode, where
			// onSuspendResume holds a dlOnSuspendResume.
			if (onSuspendResume != null && suspend.HasValue)
				((dlOnSuspendResume)onSuspendResume)(suspend.Value);
			return NativeMethods.ERROR_SUCCESS;
		}

		#endregion
	}
}
