using System.Threading;
using System.Windows.Forms;
using Quest.Toad.DataReport;
using Quest.Toad.Loading;
using Quest.Toad.PivotGrid;

namespace Quest.Toad
{
    /// <summary>
    /// Provides the common (suporting) assembly
    /// </summary>
    internal class CommonInit : IAssemblyInit
    {
        /// <summary>
        /// Registers the initialization steps as ThreadStart delegates, all at Normal priority; the
        /// last puts the schema report's view factory among the view factories.
        /// </summary>
        public InitSteps GetInitializationSteps
        {
            get
            {
                InitSteps initSteps = new InitSteps(
                new InitStep(InitPriority.Normal, new ThreadStart(ActionBarFont.Init)),
                new InitStep(InitPriority.Normal, new ThreadStart(PivotGridLocalizer.Init)),
                new InitStep(InitPriority.Normal, new ThreadStart(() => Presentation.ViewFactory.Register(new SchemaReport.DefaultReportFactory()))));

                return initSteps;
            }
        }
    }
}
