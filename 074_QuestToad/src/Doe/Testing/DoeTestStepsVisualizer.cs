using Quest.Toad.Controls;

namespace Quest.Toad.Doe.Testing
{
    /// <summary>
    /// A controller's view of the steps a test recorded, shown in the test document.
    /// </summary>
    public abstract class DoeTestStepsVisualizer : BaseUserControl
    {
        public abstract void Initialize(DoeTest test);
    }
}
