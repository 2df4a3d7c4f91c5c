namespace jalleLio.Domain.Enum
{
    /// <summary>
    /// How the agent pays for a recharge, numbered as PaymentType.
    /// </summary>
    public enum PaymentMode
    {
        Cash = 0,
        Credit = 1
    }
}
