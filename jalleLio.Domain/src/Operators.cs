namespace jalleLio.Domain
{
    /// <summary>
    /// Operator codes sent as the Operator of a purchase that has no operator list.
    /// </summary>
    public enum Operators
    {
        ASTROLOGY = 1
    }
}
