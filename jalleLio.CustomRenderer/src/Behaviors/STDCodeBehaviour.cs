namespace jalleLio.CustomRenderer.Behaviors
{
    /// <summary>
    /// Entry rule of a landline STD code: digits only, at most MaxLength of them.
    /// </summary>
    public class STDCodeBehaviour : MaxLengthNumericBehaviour
    {
    }
}
