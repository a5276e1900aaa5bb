/*
 * Generic contracts for objects that supply a value, optionally carrying a message or computing it
 * from an input item.
 */
namespace Tallenex.CommonInterfaces
{
    public interface IProvider<TValue>
    {
        TValue Provide();
    }

    public interface IProviderWithMessage<T> : IProvider<T>
    {
        string Message {get;set;}
    }

    public interface IValueProvider<T, TValue>
    {
        TValue Provide(T item);
    }
}
