namespace jalleLio.Common
{
    /// <summary>
    /// Which handle of a range slider a label is formatted for.
    /// </summary>
    public enum Thumb
    {
        Lower,
        Upper
    }
}
