/*
 * Throttles progress notifications: IsProgressChangeDelay answers true while fewer than DelayTime
 * milliseconds (300 by default) have passed since it last answered false, and otherwise restamps
 * the clock and answers false.
 */
using System;

namespace Shared
{
    public class BaseSeekBar : View
    {
        /// <summary>
        /// 进度变更延迟时间（单位毫秒）
        /// </summary>
        public int ProgressChangeDelayTime { get { return DelayTime; } set { DelayTime = value; } }
        private int DelayTime = 300;

        private DateTime delayDateTime = DateTime.MinValue;
        public bool IsProgressChangeDelay()
        {
            if ((DateTime.Now - delayDateTime).TotalMilliseconds < DelayTime)
            {
                return true;
            }
            else
            {
                delayDateTime = DateTime.Now;
                return false;
            }
        }
    }
}
