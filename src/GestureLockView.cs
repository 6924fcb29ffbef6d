using System;

#if __IOS__
using CoreGraphics;
using Foundation;
using Shared.IOS.TBL;
using UIKit;
#endif

namespace Shared
{
    /// <summary>
    /// 手势解锁组件
    /// </summary>
    public class GestureLockView : View
    {
        /// <summary>
        /// ios
        /// 
        /// </summary>
        public Action<string, int> OnLockVerifyEvent;
#if __IOS__
        OnLockVerifyListener mOnLockVerifyListener;

        RENVETOGestureLockView mRENVETOGestureLockView
        {
            get { return uiView as RENVETOGestureLockView; }
            set { uiView = value; }
        }


        public GestureLockView()
        {
            mRENVETOGestureLockView = new RENVETOGestureLockView
            {
                Delegate = new OnLockVerifyListener(this),
            };
        }

        private void RefreshFrame()
        {
            mRENVETOGestureLockView.InitWithFrameLockView(new CGRect(X, Y, Width, Height));
        }

        public override int Width
        {
            get { return base.Width; }
            set
            {
                base.Width = value;
                RefreshFrame();
            }
        }
        public override int Height
        {
            get { return base.Height; }
            set
            {
                base.Height = value;
                RefreshFrame();
            }
        }
        public override int X
        {
            get { return base.X; }
            set { base.X = value; RefreshFrame(); }
        }
        public override int Y
        {
            get { return base.Y; }
            set { base.Y = value; RefreshFrame(); }
        }

        /// <summary>
        /// 颜色属性
        /// </summary>
        public uint LockViewCorrectColor
        {
            set
            {
                byte red = (byte)(value / 256 / 256 % 256);
                byte green = (byte)(value / 256 % 256);
                byte blue = (byte)(value % 256);
                byte alpha = (byte)(value / 256 / 256 / 256 % 256);
                mRENVETOGestureLockView.SelectedLineColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }
        /// <summary>
        /// 颜色属性
        /// </summary>
        public uint LockViewErrorColor
        {
            set
            {
                byte red = (byte)(value / 256 / 256 % 256);
                byte green = (byte)(value / 256 % 256);
                byte blue = (byte)(value % 256);
                byte alpha = (byte)(value / 256 / 256 / 256 % 256);
                mRENVETOGestureLockView.ErrorLineColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }
        /// <summary>
        /// 颜色属性
        /// </summary>
        public uint LockViewNormalColor
        {
            set
            {
                byte red = (byte)(value / 256 / 256 % 256);
                byte green = (byte)(value / 256 % 256);
                byte blue = (byte)(value % 256);
                byte alpha = (byte)(value / 256 / 256 / 256 % 256);
                mRENVETOGestureLockView.NormalColor = UIColor.FromRGBA(red, green, blue, alpha);
            }
        }

        /// <summary>
        /// 显示正确还是错误
        /// </summary>
        /// <param name="isTrue"></param>
        public void showCorrectStatus(bool isTrue)
        {
            mRENVETOGestureLockView.ShowErrorStatus = !isTrue;
        }
        /// <summary>
        /// 设置常规模式，还是实心模式
        /// </summary>
        /// <param name="isTrue">  true 实心模式 </param>
        public void SetSolidType(bool isTrue)
        {
            mRENVETOGestureLockView.SetSolidType(isTrue);
        }
#endif
        public class OnLockVerifyListener : SSGestureLockViewDelegate
        {
            [Weak]
            GestureLockView gestureLockView;
            public OnLockVerifyListener(GestureLockView view)
            {
                gestureLockView = view;
            }

            public override void onDidSelectedGestureLockView(string selectNumStr, int selectCount)
            {
                gestureLockView.OnLockVerifyEvent?.Invoke(selectNumStr, selectCount);
            }
        }
    }

}
