using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Quest.Toad.Settings
{
    /// <summary>
    /// The analyst edition's options: where its project files go, whether reports open in Excel,
    /// and whether the project explorer groups and the wizard bar are shown.
    /// </summary>
    [Serializable]
    public sealed class AnalystSettings : ModuleSettings
    {
        private string projectManagerDirectory = null;
        private bool useExcel = false;
        private bool useGrouping = true;
        private bool useWizardbar = true;

        public AnalystSettings()
        {
        }

        public AnalystSettings(SerializationInfo sinfo, StreamingContext sc)
            : base(sinfo, sc)
        {
        }

        public static AnalystSettings Instance
        {
            get { return (AnalystSettings)GetInstance(typeof(AnalystSettings)); }
        }

        /// <summary>
        /// Empty means the application data folder.
        /// </summary>
        [DefaultValue(null)]
        public string ProjectManagerDirectory
        {
            get { return projectManagerDirectory; }
            set { projectManagerDirectory = value; }
        }

        [DefaultValue(false)]
        public bool UseExcel
        {
            get { return useExcel; }
            set { useExcel = value; }
        }

        [DefaultValue(true)]
        public bool UseGrouping
        {
            get { return useGrouping; }
            set { useGrouping = value; }
        }

        [DefaultValue(true)]
        public bool UseWizardbar
        {
            get { return useWizardbar; }
            set { useWizardbar = value; }
        }
    }
}
