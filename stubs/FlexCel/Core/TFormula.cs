// Stand-in for TMS FlexCel (FlexCel.Core.TFormula).
namespace FlexCel.Core
{
    /// <summary>A formula cell: its text and the result the workbook last calculated.</summary>
    public class TFormula
    {
        public TFormula(string text, object result)
        {
            Text = text;
            Result = result;
        }

        public string Text { get; private set; }
        public object Result { get; private set; }
    }
}
