namespace Zendabex.Entity
{
    /// <summary>
    /// Root of every entity that the services post and read back.
    /// </summary>
    public abstract class BaseEntity
    {
    }
}
