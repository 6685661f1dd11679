/*
 * Holds a named chart's saved XML, with a sealed generic variant that adds an enum-typed Section.
 * The static constructor rejects any type argument that is not an enum the first time a closed
 * ChartData type is used. ToString returns Name, so lists show the chart's name.
 */
using System;

namespace Quest.Toad.Controls.Charts
{
    public abstract class ChartDataBase
    {
        /// <summary>Contains chart name and ChartXml.</summary>
        /// <param name="name">Name of the chart.</param>
        /// <param name="chartXml">Xml of DevExpress chart (DevExpress.XtraCharts.Chart.SaveToXml()).</param>
        public string Name { get; set; }
        public string ChartXml { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
    /// <summary>The class represents chart that can be saved to and loaded from SessionSettings.xml.</summary>
    [Serializable]
    public sealed class ChartData<TChartDataType> : ChartDataBase where TChartDataType : struct
    {
        /// <summary>
        /// The struct constraint cannot require an enum, so the check runs at type initialization.
        /// ChartData&lt;int&gt; therefore fails, and the exception surfaces wrapped in a
        /// TypeInitializationException.
        /// </summary>
        static ChartData()
        {
            if (!typeof(TChartDataType).IsSubclassOf(typeof(Enum)))
            {
                throw new ArgumentOutOfRangeException("TSection");
            }
        }

        public TChartDataType Section { get; set; }
    }
}
