namespace Tallenex.CommonInterfaces.Repositories
{
    /// <summary>
    /// An object read from a file, paired with that file's full path.
    /// </summary>
    public class DeserializedObjectFromFile<T>
    {
        public T Item { get; }
        public string FullPath { get; }

        public DeserializedObjectFromFile(T item, string fullPath)
        {
            Item = item;
            FullPath = fullPath;
        }
    }
}
