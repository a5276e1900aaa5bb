/*
 * Contract for storing items as named files in a folder whose path can be changed; names are
 * passed without extension, Save returns a string, and GetAll returns the stored items as a list.
 */
using System.Collections.Generic;

namespace Tallenex.CommonInterfaces.Repositories.Interfaces
{
    public interface IDirectoryRepository<T>
    {
        string RepositoryFullPath { get; set; }
        /// <param name="fileName">file name without extension</param>
        string Save(string fileName, T item);
        T Load(string fileName);
        bool Delete(string fileName);
        List<T> GetAll();
    }
}
