namespace Zendabex.Entity
{
    /// <summary>
    /// Marks a type that view models and services may hold as their entity (generic constraint of
    /// BaseViewModel and GenericService).
    /// </summary>
    public interface IBaseEntity
    {
    }
}
