/*
 * Plain int enum numbered 0 to 4, with no Description attributes on its members.
 */
namespace jalleLio.Domain.Enum
{
    public enum ReturnType
    {
        Go,
        Next,
        Done,
        Send,
        Search,
    }
}
