/*
 * Raises OnTick on a thread-pool timer every interval milliseconds and stops by itself after count
 * ticks, unless count is -1. Start, Stop and Tick all lock the instance, so the timer field and
 * the tick counter change under one lock. The handler runs after the lock is released.
 */
using System;

namespace PeldaRo.Timer
{
    /// <summary>
    ///     回调计时器：开始后每个间隔触发一次 OnTick，共 count 次，-1 表示不限次数
    /// </summary>
    public class CallBackTimeout
    {
        private readonly string _name;
        private readonly int _interval;
        private readonly int _count;
        private int _ticked;
        private System.Threading.Timer _timer;

        /// <summary>
        ///     constructor
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="interval">间隔（毫秒）</param>
        /// <param name="count">触发次数，-1 表示不限</param>
        public CallBackTimeout(string name, int interval, int count)
        {
            _name = name;
            _interval = interval;
            _count = count;
        }

        /// <summary>
        ///     每个间隔发生一次
        /// </summary>
        public event EventHandler OnTick;

        /// <summary>
        ///     开始计时
        /// </summary>
        public void Start()
        {
            lock (this)
            {
                if (_timer != null)
                    return;
                // Resetting the counter gives a restarted timer a full count of ticks again.
                _ticked = 0;
                _timer = new System.Threading.Timer(Tick, null, _interval, _interval);
            }
        }

        /// <summary>
        ///     停止计时
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                if (_timer == null)
                    return;
                _timer.Dispose();
                _timer = null;
            }
        }

        private void Tick(object state)
        {
            lock (this)
            {
                // A callback that was already queued when Stop or the last tick disposed the timer
                // finds null here and does nothing.
                if (_timer == null || (_count != -1 && _ticked >= _count))
                    return;
                // With count 3, the third tick raises _ticked to 3, disposes the timer and still
                // fires OnTick, so three events are raised in all.
                if (_count != -1 && ++_ticked >= _count)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
            EventHandler handler = OnTick;
            if (handler != null) handler(this, System.EventArgs.Empty);
        }
    }
}
