/*
 * Maps the native biometric helper's support type and prompt results onto this class's own enums.
 * getTouchIDSupperType is static and queries the native shared instance directly.
 * showTouchIDWithDescribe fills in default texts for null arguments and starts the prompt. Each
 * time the native callback reports a state it recognises, it raises OnRENVETOTouchIDStateBackEvent
 * on the singleton. All handlers hang on that one shared instance, so every subscriber hears every
 * prompt's result.
 */
using System;
using Shared.IOS.TBL;
using UIKit;
namespace Shared
{
    /// <summary>
    /// Singleton bridge to the native biometric prompt. Results arrive through
    /// OnRENVETOTouchIDStateBackEvent, not as return values.
    /// </summary>
    public class TouchIDUtils
    {
        /// <summary>
        /// A public field on the singleton. Handlers added with += stay attached across prompts
        /// until removed, and = replaces them all.
        /// </summary>
        public EventHandler<TouchIDState> OnRENVETOTouchIDStateBackEvent;

        /// <summary>
        /// Created eagerly by the static initializer; Instance always returns this same object.
        /// </summary>
        static TouchIDUtils ourInstance = new TouchIDUtils();

        public enum TouchIDState
        {
            NotSupport,
            Success,
            Fail,
            InputPassword,
            TouchIDLockout
        }

        public enum TouchIDSupperType
        {
            TouchID,
            FaceID,
            None
        }

        public static TouchIDSupperType getTouchIDSupperType()
        {
            TouchIDSupperType touchIDSupperType = TouchIDSupperType.None;
            switch (RENVETOTouchID.SharedInstance.RENVETO_canSupperBiometrics)
            {
                case RENVETOTouchIDSupperType.RENVETOTouchIDSupperTypeTouchID:
                    touchIDSupperType = TouchIDSupperType.TouchID;
                    break;
                case RENVETOTouchIDSupperType.RENVETOTouchIDSupperTypeFaceID:
                    touchIDSupperType = TouchIDSupperType.FaceID;
                    break;
                // Any native value other than TouchID and FaceID maps to None.
                default:
                    touchIDSupperType = TouchIDSupperType.None;
                    break;
            }
            return touchIDSupperType;
        }
        public void showTouchIDWithDescribe(string descTitle, string mLocalizedReason)
        {
            // Only null is replaced; an empty string is passed through unchanged.
            if (descTitle == null)
            {
                descTitle = "输入密码验证";
            }
            if (mLocalizedReason == null)
            {
                mLocalizedReason = "通过Home键验证已有指纹";
            }
            // Each native state raises its own state. The error is never forwarded.
            RENVETOTouchID.SharedInstance.RENVETO_showTouchIDWithDescribe(descTitle, mLocalizedReason, (state, error) =>
            {
                // A native state other than these five raises nothing, so a handler waiting on the
                // event is not called for it.
                if (state == RENVETOTouchIDState.RENVETOTouchIDStateNoNotSupport)
                {
                    OnRENVETOTouchIDStateBackEvent?.Invoke(this, TouchIDState.NotSupport);
                }
                else if (state == RENVETOTouchIDState.RENVETOTouchIDStateSuccess)
                {
                    OnRENVETOTouchIDStateBackEvent?.Invoke(this, TouchIDState.Success);
                }
                else if (state == RENVETOTouchIDState.RENVETOTouchIDStateFail)
                {
                    OnRENVETOTouchIDStateBackEvent?.Invoke(this, TouchIDState.Fail);
                }
                else if (state == RENVETOTouchIDState.RENVETOTouchIDStateInputPassword)
                {
                    OnRENVETOTouchIDStateBackEvent?.Invoke(this, TouchIDState.InputPassword);
                }
                else if (state == RENVETOTouchIDState.RENVETOTouchIDStateTouchIDLockout)
                {
                    OnRENVETOTouchIDStateBackEvent?.Invoke(this, TouchIDState.TouchIDLockout);
                }
            });
        }

        public static TouchIDUtils Instance
        {
            get
            {
                return ourInstance;
            }
        }
    }

}
