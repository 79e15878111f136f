/*
 * Tests BasicAdvancePerformanceProvider with its CPU and memory checkers. After Start, the
 * checkers raise change events, and the test collects their values under one lock and compares
 * each value with CpuUsagePercent or MemoryUsagePercent. A spinning thread keeps CPU load up, so
 * at least one nonzero reading is expected. The final readings then serve as limits to probe the
 * three outcomes of GetPerformanceState. The second test checks that the provider keeps one
 * checker per type and that a checker added after Start still reports.
 */
using System.Collections.Generic;
using System.Threading;
using PeldaRo.Basic.Enum;
using PeldaRo.Checker;
using PeldaRo.PerformanceProvider;
using Xunit;

namespace PeldaRo.Tests.Performance
{
    public class PerformanceProviderTests
    {
        [Fact]
        public void StartedProviderReportsRealCpuAndMemoryReadings()
        {
            var provider = new BasicAdvancePerformanceProvider();
            provider.Add(new CpuUseTaskChecker(150));
            provider.Add(new MemoryUseTaskChecker(150));
            var cpu = new List<float>();
            var memory = new List<float>();
            var done = new ManualResetEvent(false);
            bool stored = true;
            // Both handlers lock on cpu, so the two lists and stored change together. Only this
            // handler sets done, so done fires on the first CPU reading after both lists hold four
            // values.
            provider.CpuPerformanceChanged += (s, e) => { lock (cpu) { cpu.Add(e.Value); stored &= e.Value == provider.CpuUsagePercent; if (cpu.Count >= 4 && memory.Count >= 4) done.Set(); } };
            provider.MemoryPerformanceChanged += (s, e) => { lock (cpu) { memory.Add(e.Value); stored &= e.Value == provider.MemoryUsagePercent; } };
            bool busy = true;
            // This thread spins on one core so CPU readings rise above zero. Volatile.Read makes
            // it see the later write that ends it.
            new Thread(() => { while (Volatile.Read(ref busy)) { } }).Start();
            provider.Start();
            bool got = done.WaitOne(5000);
            provider.Stop();
            Volatile.Write(ref busy, false);
            Thread.Sleep(200);

            Assert.True(got);
            Assert.True(stored);
            lock (cpu)
            {
                Assert.All(cpu, v => Assert.InRange(v, 0f, 100f));
                // Memory readings must be strictly above zero, while CPU may read 0 on some
                // passes.
                Assert.All(memory, v => Assert.InRange(v, 0.01f, 100f));
                Assert.Contains(cpu, v => v > 0);
                // After Stop the properties still hold the last values the events carried.
                Assert.Equal(cpu[cpu.Count - 1], provider.CpuUsagePercent);
                Assert.Equal(memory[memory.Count - 1], provider.MemoryUsagePercent);
            }
            // Limits above both readings give Close, limits equal to the readings give Semiclosed,
            // and a memory limit at half the reading gives Open. For example, readings of 20 and
            // 40 give (41, 81) → Close, (20, 40) → Semiclosed, and (100, 20) → Open.
            Assert.Equal(PerformanceTestTypes.Close, provider.GetPerformanceState(provider.CpuUsagePercent * 2 + 1, provider.MemoryUsagePercent * 2 + 1));
            Assert.Equal(PerformanceTestTypes.Semiclosed, provider.GetPerformanceState(provider.CpuUsagePercent, provider.MemoryUsagePercent));
            Assert.Equal(PerformanceTestTypes.Open, provider.GetPerformanceState(100, provider.MemoryUsagePercent / 2));
        }

        [Fact]
        public void ProviderKeepsOneCheckerPerTypeAndStartsLateCheckers()
        {
            var provider = new BasicAdvancePerformanceProvider();
            Assert.True(provider.Add(new CpuUseTaskChecker(100)));
            // A second CPU checker is refused because one of that type is already held.
            Assert.False(provider.Add(new CpuUseTaskChecker(100)));
            Assert.Null(provider.GetChecker(PerformanceTypes.MemoryUseTaskChecker));
            // Remove is expected to return true even for a type that has no checker.
            Assert.True(provider.Remove(PerformanceTypes.MemoryUseTaskChecker));

            var memory = new ManualResetEvent(false);
            provider.MemoryPerformanceChanged += (s, e) => memory.Set();
            provider.Start();
            // This checker is added after Start; the MemoryPerformanceChanged wait below shows it
            // was started too.
            var late = new MemoryUseTaskChecker(100);
            Assert.True(provider.Add(late));
            Assert.Same(late, provider.GetChecker(PerformanceTypes.MemoryUseTaskChecker));
            Assert.True(memory.WaitOne(5000));
            provider.Stop();
        }
    }
}
