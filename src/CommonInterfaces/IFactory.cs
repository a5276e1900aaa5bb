/*
 * Factory contracts that build one object with no input, one object from a helper, or a sequence
 * of objects from a helper.
 */
namespace Tallenex.CommonInterfaces
{
    public interface IFactory<T>
    {
        T Construct();
    }

    public interface IFactory<T, THelper>
    {
        T Construct(THelper helper);
    }

    public interface IManyFactory<T, THelper>
    {
        System.Collections.Generic.IEnumerable<T> Construct(THelper helper);
    }
}
