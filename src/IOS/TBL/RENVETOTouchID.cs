/*
 * Wraps LocalAuthentication's biometric check. It reports whether the device offers Face ID, Touch
 * ID or neither, and it shows the biometric prompt, handing the callback one of the
 * RENVETOTouchIDState values along with the system's error. A failed availability check and a
 * failed prompt both go through State, which maps the error code.
 */
using System;
using Foundation;
using LocalAuthentication;

namespace Shared.IOS.TBL
{
	public enum RENVETOTouchIDState
	{
		RENVETOTouchIDStateNoNotSupport,
		RENVETOTouchIDStateSuccess,
		RENVETOTouchIDStateFail,
		RENVETOTouchIDStateInputPassword,
		RENVETOTouchIDStateTouchIDLockout
	}

	public enum RENVETOTouchIDSupperType
	{
		RENVETOTouchIDSupperTypeNone,
		RENVETOTouchIDSupperTypeTouchID,
		RENVETOTouchIDSupperTypeFaceID
	}

	/// <summary>
	/// The biometric prompt on LocalAuthentication: a reply's error code (LAStatus) becomes the state.
	/// </summary>
	public class RENVETOTouchID : NSObject
	{
		/// <summary>
		/// Holds no state between calls: each query and each prompt makes its own LAContext.
		/// </summary>
		public static RENVETOTouchID SharedInstance { get; } = new RENVETOTouchID();

		public RENVETOTouchIDSupperType RENVETO_canSupperBiometrics
		{
			get
			{
				var context = new LAContext();
				// When biometrics cannot be evaluated, the biometry type is not read and None is
				// returned.
				if (!context.CanEvaluatePolicy(LAPolicy.DeviceOwnerAuthenticationWithBiometrics, out NSError error))
				{
					return RENVETOTouchIDSupperType.RENVETOTouchIDSupperTypeNone;
				}
				if (context.BiometryType == LABiometryType.FaceId)
				{
					return RENVETOTouchIDSupperType.RENVETOTouchIDSupperTypeFaceID;
				}
				if (context.BiometryType == LABiometryType.TouchId)
				{
					return RENVETOTouchIDSupperType.RENVETOTouchIDSupperTypeTouchID;
				}
				// Any other biometry type also gives None.
				return RENVETOTouchIDSupperType.RENVETOTouchIDSupperTypeNone;
			}
		}

		/// <summary>desc is the fallback button's title, reason the text the prompt shows.</summary>
		public void RENVETO_showTouchIDWithDescribe(string desc, string reason, Action<RENVETOTouchIDState, NSError> callback)
		{
			var context = new LAContext { LocalizedFallbackTitle = desc };
			// An availability failure reaches the callback at once, on the caller's thread, with
			// the same mapping as a failed prompt.
			if (!context.CanEvaluatePolicy(LAPolicy.DeviceOwnerAuthenticationWithBiometrics, out NSError error))
			{
				callback?.Invoke(State(error), error);
				return;
			}
			// LocalAuthentication replies on a private queue.
			context.EvaluatePolicy(LAPolicy.DeviceOwnerAuthenticationWithBiometrics, reason, (success, replyError) =>
			{
				InvokeOnMainThread(() =>
				{
					// On success the state is Success without consulting State, and replyError is
					// passed on as given.
					callback?.Invoke(success ? RENVETOTouchIDState.RENVETOTouchIDStateSuccess : State(replyError), replyError);
				});
			});
		}

		static RENVETOTouchIDState State(NSError error)
		{
			// NSError.Code is an nint, so it is cast through long to get an LAStatus; a fallback
			// tap, for example, arrives as UserFallback and becomes InputPassword.
			switch ((LAStatus)(long)error.Code)
			{
				case LAStatus.UserFallback:
					return RENVETOTouchIDState.RENVETOTouchIDStateInputPassword;
				case LAStatus.BiometryLockout:
					return RENVETOTouchIDState.RENVETOTouchIDStateTouchIDLockout;
				case LAStatus.BiometryNotAvailable:
				case LAStatus.BiometryNotEnrolled:
					return RENVETOTouchIDState.RENVETOTouchIDStateNoNotSupport;
				// Every other code, the user's cancel included, counts as Fail.
				default:
					return RENVETOTouchIDState.RENVETOTouchIDStateFail;
			}
		}
	}
}
