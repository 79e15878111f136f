namespace PeldaRo.EventArgs
{
    /// <summary>
    ///     CPU使用率变化委托
    /// </summary>
    public delegate void DelegateCpuPerformanceValueChanged(object sender, CpuPerformanceValueChangedEventArgs e);
}
