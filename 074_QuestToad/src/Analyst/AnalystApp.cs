/*
 * Supplies the fixed product title through one static method.
 */
namespace Quest.Toad.Analyst
{
    public sealed class AnalystApp
    {
        public static string AnalystAppTitle()
        {
            return "Toad Data Point";
        }

    }
}
