// Stand-in for DevExpress: what a chart's series shares with its points when their texts are made.
namespace DevExpress.Charts.Native
{
    public class SeriesInteractionData
    {
    }
}
