/*
 * A value an evaluator can call with arguments, index by an item, or read directly; Type reports
 * its IdentifierType.
 */
using System;

namespace Quest.Toad.Expression
{
    public interface IEvaluatorValue
    {
        object Evaluate(params object[] values);

        object Index(object item);

        object Value
        {
            get;
        }

        IdentifierType Type
        {
            get;
        }

    }
}
