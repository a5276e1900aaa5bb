/*
 * Contract for saving, loading and deleting one item, with no name or key.
 */
namespace Tallenex.CommonInterfaces.Repositories.Interfaces
{
    public interface IRepository<T>
    {
        bool Save(T item);
        T Load();
        bool Delete();
    }
}
