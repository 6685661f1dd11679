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
        /// Registers the two initialization steps as ThreadStart delegates, both at Normal
        /// priority.
        /// </summary>
        public InitSteps GetInitializationSteps
        {
            get
            {
                InitSteps initSteps = new InitSteps(
                new InitStep(InitPriority.Normal, new ThreadStart(ActionBarFont.Init)),
                new InitStep(InitPriority.Normal, new ThreadStart(PivotGridLocalizer.Init)));

                return initSteps;
            }
        }
    }
}
