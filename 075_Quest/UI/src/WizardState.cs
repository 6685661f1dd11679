namespace Quest.DataCompare.UI
{
    /// <summary>
    /// What the wizard was opened for: ChangeProjectData when it edits a project that already has a file.
    /// </summary>
    public class WizardState
    {
        public bool ChangeProjectData { get; set; }
    }
}
