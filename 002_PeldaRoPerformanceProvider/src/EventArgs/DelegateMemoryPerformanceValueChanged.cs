namespace PeldaRo.EventArgs
{
    /// <summary>
    ///     内存使用率变化委托
    /// </summary>
    public delegate void DelegateMemoryPerformanceValueChanged(object sender, MemoryPerformanceValueChangedEventArgs e);
}
