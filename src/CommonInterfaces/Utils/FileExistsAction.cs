/*
 * Four options named for what to do when a file already exists.
 */
namespace Tallenex.CommonInterfaces.Utils
{
    public enum FileExistsAction
    {
        None,
        Delete,
        DeleteOrAddIndex,
        AddIndex
    }
}
