/*
 * Four identifier kinds, reported by IEvaluatorValue.Type.
 */
namespace Quest.Toad.Expression
{
    public enum IdentifierType
    {
        Function,
        Map,
        Array,
        Value
    }
}
