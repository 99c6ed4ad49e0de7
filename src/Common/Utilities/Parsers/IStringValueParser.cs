/*
 * Generic contract that turns a string into a value of type T.
 */
namespace Common.Utilities.Parsers
{
    public interface IStringValueParser<T>
    {
        T Parse(string value);
        
    }
}
