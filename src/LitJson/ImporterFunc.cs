/*
 * Delegates that convert an input value, one untyped and one generic.
 */
namespace LitJson
{
    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
