/*
 * Base for periodic performance checks. A CallBackTimeout with an unlimited count fires every
 * interval, and each tick calls the subclass's ReadUsagePercent and raises PerformanceValueChanged
 * with the check type and that value. Start and Stop only start and stop the timer, so readings
 * run on timer threads and none happen before Start.
 */
using System;
using PeldaRo.Basic.Enum;
using PeldaRo.EventArgs;
using PeldaRo.Timer;

namespace PeldaRo.Checker
{
    /// <summary>
    ///     性能检测任务：开始后每个间隔读取一次使用率（百分比）并激发 PerformanceValueChanged
    /// </summary>
    public abstract class BasicPerformanceTaskChecker : IPerformanceTaskChecker<float>
    {
        private readonly CallBackTimeout _timer;
        private readonly PerformanceTypes _performanceType;

        /// <summary>
        ///     constructor
        /// </summary>
        /// <param name="performanceType">性能检测类型</param>
        /// <param name="interval">读取间隔（毫秒）</param>
        protected BasicPerformanceTaskChecker(PerformanceTypes performanceType, int interval)
        {
            _performanceType = performanceType;
            // A count of -1 makes the timer tick until Stop; the type's name becomes the timer's
            // name.
            _timer = new CallBackTimeout(performanceType.ToString(), interval, -1);
            _timer.OnTick += TimerOnTick;
        }

        /// <summary>
        ///     性能检测类型
        /// </summary>
        public PerformanceTypes PerformanceType
        {
            get { return _performanceType; }
        }

        /// <summary>
        ///     读到新的使用率时发生
        /// </summary>
        public event EventHandler<PerformanceValueChangedEventArgs<float>> PerformanceValueChanged;

        /// <summary>
        ///     开始检测
        /// </summary>
        public virtual void Start()
        {
            _timer.Start();
        }

        /// <summary>
        ///     停止检测
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
        }

        /// <summary>
        ///     从操作系统读取当前使用率（百分比）
        /// </summary>
        protected abstract float ReadUsagePercent();

        private void TimerOnTick(object sender, System.EventArgs e)
        {
            EventHandler<PerformanceValueChangedEventArgs<float>> handler = PerformanceValueChanged;
            // ReadUsagePercent is called only when a handler is subscribed, so with no subscribers
            // the operating system is not read at all.
            if (handler != null) handler(this, new PerformanceValueChangedEventArgs<float>(_performanceType, ReadUsagePercent()));
        }
    }
}
