/*
 * Two access modes for a repository, named Full and Read.
 */
namespace Tallenex.CommonInterfaces.Repositories
{
    public enum RepositoryMode
    {
        Full,
        Read
    }
}
