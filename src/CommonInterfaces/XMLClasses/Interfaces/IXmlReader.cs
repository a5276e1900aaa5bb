/*
 * Contract that reads one item from XML and writes one back, reporting write success as a bool.
 */
namespace Tallenex.CommonInterfaces.XMLClasses.Interfaces
{
    public interface IXmlReader<T>
    {
        T DeserializeItem();

        bool SerializeItem(T item);

    }
}
