// Stand-in for iOS's LocalAuthentication framework (the device's biometrics): LAContext as RENVETOTouchID calls it.
// The device's part is two settings a test or the example makes: which biometry the device has, and what
// the next evaluation answers (the finger or face the user shows); with no answer set, none comes.
using System;
using Foundation;

namespace LocalAuthentication
{
	public enum LAPolicy : long { DeviceOwnerAuthenticationWithBiometrics = 1 }
	public enum LABiometryType : long { None, TouchId, FaceId }
	public enum LAStatus : long
	{
		Success = 0, AuthenticationFailed = -1, UserFallback = -3,
		BiometryNotAvailable = -6, BiometryNotEnrolled = -7, BiometryLockout = -8
	}
	public delegate void LAContextReplyHandler(bool success, NSError error);

	public partial class LAContext : NSObject
	{
		/// <summary>The device's biometry; None means it has no sensor.</summary>
		public static LABiometryType DeviceBiometry = LABiometryType.None;
		/// <summary>What the next evaluation answers; null: the user has not answered, so no reply comes.</summary>
		public static LAStatus? NextEvaluation;

		static NSError Error(LAStatus status) => new NSError(new NSString("com.apple.LocalAuthentication"), (nint)(long)status);
		public string LocalizedFallbackTitle { get; set; }
		public LABiometryType BiometryType => DeviceBiometry;
		public bool CanEvaluatePolicy(LAPolicy policy, out NSError error)
		{
			error = DeviceBiometry == LABiometryType.None ? Error(LAStatus.BiometryNotAvailable) : null;
			return error == null;
		}
		public void EvaluatePolicy(LAPolicy policy, string localizedReason, LAContextReplyHandler reply)
		{
			if (NextEvaluation == null) return;
			var status = NextEvaluation.Value;
			NextEvaluation = null;
			reply(status == LAStatus.Success, status == LAStatus.Success ? null : Error(status));
		}
	}
}
