namespace jalleLio.Common
{
    /// <summary>
    /// Service names of the BBPS bill services, equal to ServiceList.ServiceName.
    /// </summary>
    public static class KeyName
    {
        public const string EBInstantPay = "EB Instant Pay";
        public const string Postpaid = "Postpaid";
        public const string Landline = "Landline";
        public const string BroadBand = "Broadband";
        public const string WaterTax = "Water Tax";
    }
}
