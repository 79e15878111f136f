namespace PeldaRo.Dynamic.Structs
{
    /// <summary>
    ///     Names a hosted service.
    /// </summary>
    public struct ServiceDescriptionInfo
    {
        /// <summary>
        ///     Name shown at the start of the service's console lines.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Service name.
        /// </summary>
        public string ServiceName { get; set; }
    }
}
