namespace jalleLio.Domain.Enum
{
    /// <summary>
    /// Tab of the recharge page, sent as the recharge's ServiceSubType (Mobile 1, DTH 2).
    /// </summary>
    public enum RechargeTypeEnum
    {
        Mobile = 1,
        Dth = 2,
        Registraion = 3
    }
}
