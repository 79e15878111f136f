/*
 * Gathers float CPU and memory readings from a set of task checkers, at most one per performance
 * type, and turns them into typed events and a load state. The checker dictionary is locked inside
 * Add, Remove, GetChecker and the Start and Stop loops. Start subscribes this class to each
 * checker and starts it, checkers added while active are wired up at once, and Stop undoes both.
 * Each reading received is cached before its event is raised, so GetPerformanceState works from
 * the latest values.
 */
using System.Collections.Generic;
using PeldaRo.Basic.Enum;
using PeldaRo.Checker;
using PeldaRo.EventArgs;

namespace PeldaRo.PerformanceProvider
{
    public class BasicAdvancePerformanceProvider : IAdvancePerformanceProvider<float>
    {
        /// <summary>
        /// Keyed by each checker's own PerformanceType, so Add refuses a second checker of the same
        /// type.
        /// </summary>
        private Dictionary<PerformanceTypes, IPerformanceTaskChecker<float>> _checkers;
        /// <summary>
        /// True between Start and Stop, and decides whether Add subscribes and starts a new checker
        /// immediately.
        /// </summary>
        private bool _isActive;

        public BasicAdvancePerformanceProvider()
        {
            Initialize();
        }

        private void Initialize()
        {
            _checkers = new Dictionary<PerformanceTypes, IPerformanceTaskChecker<float>>();
        }

        /// <summary>
        /// Shared handler for all checkers that routes by the type in the arguments and ignores
        /// readings of any other type. The cached field is written before the event is raised, so
        /// listeners reading CpuUsagePercent or MemoryUsagePercent see the new value.
        /// </summary>
        private void PerformanceValueChanged(object sender, PerformanceValueChangedEventArgs<float> e)
        {
            switch (e.PerformanceTypes)
            {
                case PerformanceTypes.CpuUseTaskChecker:
                    _cpuusagepercent = e.Value;
                    CpuPerformanceChangedHandler(new CpuPerformanceValueChangedEventArgs(_cpuusagepercent));
                    break;
                case PerformanceTypes.MemoryUseTaskChecker:
                    _memoryusagepercent = e.Value;
                    MemoryPerformanceChangedHandler(new MemoryPerformanceValueChangedEventArgs(_memoryusagepercent));
                    break;
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
        }

        /// <summary>
        /// Returns false for null or an already registered type, and the first checker for that
        /// type stays in place.
        /// </summary>
        public bool Add(IPerformanceTaskChecker<float> performanceTaskChecker)
        {
            if (performanceTaskChecker == null)
                return false;
            lock (_checkers)
            {
                if (_checkers.ContainsKey(performanceTaskChecker.PerformanceType))
                    return false;
                _checkers.Add(performanceTaskChecker.PerformanceType, performanceTaskChecker);
                // Without this, a checker added after Start would stay idle until the next Stop
                // and Start pair.
                if (_isActive)
                {
                    performanceTaskChecker.PerformanceValueChanged += PerformanceValueChanged;
                    performanceTaskChecker.Start();
                }
            }
            return true;
        }

        /// <summary>
        /// Stops and drops the checker for the type, and an unregistered type still returns true.
        /// </summary>
        public bool Remove(PerformanceTypes performanceTypes)
        {
            lock (_checkers)
            {
                if (_checkers.ContainsKey(performanceTypes))
                {
                    _checkers[performanceTypes].Stop();
                    return _checkers.Remove(performanceTypes);
                }
            }
            return true;
        }

        public IPerformanceTaskChecker<float> GetChecker(PerformanceTypes performanceTypes)
        {
            // Stays null when no checker is registered for the type.
            IPerformanceTaskChecker<float> performanceTaskChecker = null;
            lock (_checkers)
            {
                if (_checkers.ContainsKey(performanceTypes))
                {
                    performanceTaskChecker = _checkers[performanceTypes];
                }
            }
            return performanceTaskChecker;
        }

        public event DelegateCpuPerformanceValueChanged CpuPerformanceChanged;

        private void CpuPerformanceChangedHandler(CpuPerformanceValueChangedEventArgs e)
        {
            // Copying the delegate first keeps the null check and the call on the same list even
            // if a listener unsubscribes in between.
            DelegateCpuPerformanceValueChanged eh = CpuPerformanceChanged;
            if (eh != null) eh(this, e);
        }

        public event DelegateMemoryPerformanceValueChanged MemoryPerformanceChanged;

        private void MemoryPerformanceChangedHandler(MemoryPerformanceValueChangedEventArgs e)
        {
            // Same copy-then-invoke pattern as the CPU handler.
            DelegateMemoryPerformanceValueChanged eh = MemoryPerformanceChanged;
            if (eh != null) eh(this, e);
        }
        private float _cpuusagepercent;
        private float _memoryusagepercent;
        /// <summary>
        /// Setting either value overwrites the cached reading until the next checker event replaces
        /// it.
        /// </summary>
        public float CpuUsagePercent
        {
            get { return _cpuusagepercent; }
            set { _cpuusagepercent = value; }
        }
        public float MemoryUsagePercent
        {
            get { return _memoryusagepercent; }
            set { _memoryusagepercent = value; }
        }
        /// <summary>
        /// The arguments are limits, and the result uses the last readings stored by events or
        /// setters. With limits of 60 CPU and 80 memory, readings of 30 and 35 give Close, readings
        /// of 50 and 70 give Semiclosed, and a CPU reading of 65 with the same memory gives Open.
        /// </summary>
        public PerformanceTestTypes GetPerformanceState(float cpuUsagePercent, float memoryUsagePercent)
        {
            // Close requires both readings well under their limits, since memory doubled and CPU
            // times 1.5 must still fit, both inclusive. With limits 60 and 80, readings of 40 and
            // 40 give 60 and 80 and so still count as Close.
            if ((_memoryusagepercent * 2) <= memoryUsagePercent &&
                _cpuusagepercent + (_cpuusagepercent * 0.5) <= cpuUsagePercent)
            {
                return PerformanceTestTypes.Close;
            }

            if (_memoryusagepercent <= memoryUsagePercent &&
                _cpuusagepercent <= cpuUsagePercent)
            {
                return PerformanceTestTypes.Semiclosed;
            }

            return PerformanceTestTypes.Open;
        }
        public void Start()
        {
            // The guard keeps a second Start from subscribing the handler twice, which would raise
            // each event twice per reading.
            if (!_isActive)
            {
                if (_checkers.Count > 0)
                {
                    lock (_checkers)
                        foreach (KeyValuePair<PerformanceTypes, IPerformanceTaskChecker<float>> kvp in _checkers)
                        {
                            kvp.Value.PerformanceValueChanged += PerformanceValueChanged;
                            kvp.Value.Start();
                        }
                }
                // Set even with no checkers, so later Add calls start them directly.
                _isActive = true;
            }
        }

        public void Stop()
        {
            // Each checker is unsubscribed and stopped, and the cached readings keep their last
            // values.
            if (_isActive)
            {
                if (_checkers.Count > 0)
                {
                    lock (_checkers)
                        foreach (KeyValuePair<PerformanceTypes, IPerformanceTaskChecker<float>> kvp in _checkers)
                        {
                            kvp.Value.PerformanceValueChanged -= PerformanceValueChanged;
                            kvp.Value.Stop();
                        }
                }
                _isActive = false;
            }
        }
    }
}
