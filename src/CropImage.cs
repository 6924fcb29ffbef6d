using System;

#if __IOS__
using UIKit;
using CoreGraphics;
using Foundation;
using Shared.IOS.TBL;
#endif
namespace Shared
{
    public static class CropImage
    {
        internal static readonly int TypeCamera;
        internal static readonly int TypePicture;
#if __IOS__
        private static CropImageUtlis mCropImageUtlis;
#endif
        static CropImage()
        {
            TypeCamera = 101;
            TypePicture = 102;
        }

        public static void TakePicture(Action<string> callback, string fileName, int mRATIO_X = 1, int mRATIO_Y = 1, int OutputYSize = 200)
        {
#if __IOS__
            mCropImageUtlis = new CropImageUtlis(Application.currentVC, TypeCamera, fileName, mRATIO_X, mRATIO_Y, OutputYSize,
                 obj =>
                 {
                     if (obj != null && obj.Length > 0)
                     {
                         callback?.Invoke((string)obj);
                     }
                     else
                     {
                         callback?.Invoke(null);
                     }
                     mCropImageUtlis = null;
                 });
#endif

        }

        public static void SelectPicture(Action<string> callback, string fileName, int mRATIO_X = 1, int mRATIO_Y = 1, int OutputYSize = 200)
        {
#if __IOS__
            mCropImageUtlis = new CropImageUtlis(Application.currentVC, TypePicture, fileName, mRATIO_X, mRATIO_Y, OutputYSize,
                  obj =>
                  {
                      if (obj != null && obj.Length > 0)
                      {
                          callback?.Invoke((string)obj);
                      }
                      else
                      {
                          callback?.Invoke(null);
                      }
                      mCropImageUtlis = null;
                  });
#endif

        }
    }
}
