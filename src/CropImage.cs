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
        internal static readonly int TypeCamera = 101;
        internal static readonly int TypePicture = 102;
#if __IOS__
        private static CropImageUtlis mCropImageUtlis;
#endif

        public static void TakePicture(Action<string> callback, string fileName, int mRATIO_X = 1, int mRATIO_Y = 1, int OutputYSize = 200)
        {
#if __IOS__
            mCropImageUtlis = new CropImageUtlis(Application.currentVC, TypeCamera, fileName, mRATIO_X, mRATIO_Y, OutputYSize,
                 path =>
                 {
                     if (path != null && path.Length > 0)
                     {
                         callback?.Invoke(path);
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
                  path =>
                  {
                      if (path != null && path.Length > 0)
                      {
                          callback?.Invoke(path);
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
