namespace jalleLio.Domain.Enum
{
    /// <summary>
    /// Sub-service of a bill payment, numbered as ServiceSubType PostPaid and LandLine.
    /// </summary>
    public enum SubTypeOfService
    {
        PostpaidMobile = 1,
        PostpaidLandline = 2
    }
}
