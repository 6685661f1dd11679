// Stand-in for Crystal Reports (CrystalDecisions.Shared): parameter fields and their values. A
// report's parameter fields are filled from the viewer's ParameterFieldInfo, by name.
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    public interface IParameterField
    {
    }

    public class ParameterDiscreteValue
    {
        public object Value { get; set; }
    }

    public class ParameterField : IParameterField
    {
        public string ParameterFieldName { get; set; }

        public string Name
        {
            get { return ParameterFieldName; }
        }

        public List<ParameterDiscreteValue> CurrentValues { get; private set; } = new List<ParameterDiscreteValue>();

        public bool HasCurrentValue { get; set; }
    }

    public class ParameterFields : List<ParameterField>
    {
        /// <summary>
        /// The field of that name, or null.
        /// </summary>
        public ParameterField this[string name]
        {
            get { return Find(field => field.ParameterFieldName == name); }
        }
    }
}
