/*
 * Contracts for configuration objects loaded from files with their file information: a simple form
 * that lists them and returns the default one, and a full form that also saves, deletes, renames,
 * creates a named item from an existing one, sets the default and reloads.
 */
using Tallenex.CommonInterfaces.Repositories;
using System.Collections.Generic;

namespace Tallenex.Repository.Repositories.Interfaces
{
    public interface IConfigurationFilesRepositorySimple<T>
         
    {
        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; } 

        DeserializedObjectFromFile<T> GetDefaultConfig();
    }

    public interface IConfigurationFilesRepository<T>
    {
        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; }

        void Save(DeserializedObjectFromFile<T> item);
        void Delete(DeserializedObjectFromFile<T> item);
        void Rename(DeserializedObjectFromFile<T> item, string newName);


        DeserializedObjectFromFile<T> New(DeserializedObjectFromFile<T> itemFrom, string configurationName);

        DeserializedObjectFromFile<T> GetDefaultConfig();

        void SetDefaultConfig(DeserializedObjectFromFile<T> item);

        void ReLoad();
    }
}
