using System;
using System.Collections.Generic;

#if __IOS__
using CoreGraphics;
using Foundation;
using MJRefresh;
using UIKit;
#endif

namespace Shared
{
    /// <summary>垂直方向布局(正常情况下不需要填充)</summary>
    public class VerticalRefreshLayout : ViewGroup
    {
#if __IOS__
        /// <summary>下拉事件</summary>
        public Action BeginHeaderRefreshingAction;
#endif

#if __IOS__
        MyRefreshScrolViewLayout mUIScrollView;
#endif

        private bool _isCanHeaderRefresh;
#if __IOS__
        /// <summary>滚定的监听事件</summary>
        public EventHandler<MouseEventArgs> ScrolledEventHandler;
        public VerticalRefreshLayout()
        {
            mUIScrollView = new MyRefreshScrolViewLayout(this);
            viewGroup = mUIScrollView;
            realViewGroup = mUIScrollView;
            _isCanHeaderRefresh = true;
            MJRefreshNormalHeader header = new MJRefreshNormalHeader();
            header.LastUpdatedTimeLabel.Hidden = true; //将上次刷新时间隐藏
            mUIScrollView.SetMj_header(header);
            header.RefreshingBlock = () =>
            {
                BeginHeaderRefreshingAction?.Invoke();
            };
        }
#endif
        private bool IsCanHeaderRefresh
        {
            get { return _isCanHeaderRefresh; }
            set { _isCanHeaderRefresh = value; }
        }
        public void BeginHeaderRefreshing()
        {
#if __IOS__
            if (!IsCanHeaderRefresh) return;
            if (!mUIScrollView.Mj_header().Refreshing)
            {
                mUIScrollView.Mj_header().BeginRefreshing();
            }
#endif
        }
        public void EndHeaderRefreshing()
        {
#if __IOS__
            if (!IsCanHeaderRefresh) return;
            if (mUIScrollView.Mj_header().Refreshing)
            {
                mUIScrollView.Mj_header().EndRefreshing();
            }
#endif
        }
        /// <summary>
        /// 滚动条是否启用
        /// </summary>
        public bool VerticalScrollBarEnabled
        {
            get
            {
#if __IOS__
                return mUIScrollView.ShowsVerticalScrollIndicator;
#endif
            }
            set
            {
#if __IOS__
                mUIScrollView.ShowsVerticalScrollIndicator = value;
#endif
            }
        }
        /// <summary>添加自组件</summary>
        /// <param name="view">组件</param>
        public override void AddChidren(View view)
        {
            base.AddChidren(view);
            ReLocation();
        }
        /// <summary>从新定位哪些控件是显示的,即底部于上一个控件的Bottom相同,顶部要等于上一个控件的底部</summary>
        public virtual void ReLocation()
        {
            if (viewList.Count == 0) return;
            //给第一个控件定顶部位置
            CoreGraphics.CGRect firstFrame = viewList[0].RealView.Frame;
            firstFrame.Y = 0;
            viewList[0].RealView.Frame = firstFrame;
            for (int i = 1; i < viewList.Count; i++)
            {
                //设置上面控件能够铺满
                CoreGraphics.CGRect childFrame = viewList[i].RealView.Frame;
                childFrame.Y = viewList[i - 1].RealView.Frame.Bottom;
                viewList[i].RealView.Frame = childFrame;
            }
            //重新设置scrollView的大小
            (realViewGroup as MyRefreshScrolViewLayout).ContentSize = new CGSize(0, (viewList[viewList.Count - 1].Bottom <= Height ? Height + 1 : viewList[viewList.Count - 1].Bottom));
        }


        /// <summary>移除所有组件</summary>
        public override void RemoveAll()
        {
            base.RemoveAll();
            ReLocation();
        }

        /// <summary>移除指定组件</summary>
        /// <param name="view">指定组件</param>
        internal override void Remove(View view)
        {
            base.Remove(view);
            ReLocation();
        }

        /// <summary>移除指定位置组件</summary>
        /// <param name="index">索引位置</param>
        public override void RemoveAt(int index)
        {
            base.RemoveAt(index);
            ReLocation();
        }


        class MyRefreshScrolViewLayout :UIScrollView
        {
            [Weak]
            VerticalRefreshLayout _view;
            public MyRefreshScrolViewLayout(VerticalRefreshLayout view)
            {
                _view = view;
                Scrolled += (object sender, EventArgs e) =>
                 {
                     _view?.ScrolledEventHandler?.Invoke(this, new MouseEventArgs()
                     {
                         X = (float)(sender as UIScrollView).ContentOffset.X,
                         Y = (float)(sender as UIScrollView).ContentOffset.Y,
                     });
                 };
            }
            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                _view?.TouchEvent(EventActions.Down, (touches.AnyObject as UITouch).LocationInView(this));
            }
            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                _view?.TouchEvent(EventActions.Move, (touches.AnyObject as UITouch).LocationInView(this));
            }
            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                _view?.TouchEvent(EventActions.Up, (touches.AnyObject as UITouch).LocationInView(this));
            }
            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                _view?.TouchEvent(EventActions.Cancel, (touches.AnyObject as UITouch).LocationInView(this));
            }
            public override void AddSubview(UIView view)
            {
                if (view.GetType() == typeof(UIImageView) && view.Tag != int.MinValue)
                {
                    return;
                }
                base.AddSubview(view);
            }
        }
    }

}
