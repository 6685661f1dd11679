namespace Quest.Toad.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap _while
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("_while", resourceCulture);
            }
        }

        internal static Bitmap automation_settings
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("automation_settings", resourceCulture);
            }
        }

        internal static Bitmap AutomationIntro
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("AutomationIntro", resourceCulture);
            }
        }

        internal static Bitmap AutomationScriptSettings
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("AutomationScriptSettings", resourceCulture);
            }
        }

        internal static Bitmap copy_file
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("copy_file", resourceCulture);
            }
        }

        internal static Bitmap data_cleaning
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("data_cleaning", resourceCulture);
            }
        }

        internal static Bitmap data_compare
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("data_compare", resourceCulture);
            }
        }

        internal static Bitmap data_visualization
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("data_visualization", resourceCulture);
            }
        }

        internal static Bitmap database_connection
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("database_connection", resourceCulture);
            }
        }

        internal static Bitmap delete_file
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("delete_file", resourceCulture);
            }
        }

        internal static Bitmap e_mail
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("e_mail", resourceCulture);
            }
        }

        internal static Bitmap ExceptionReportingTour
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("ExceptionReportingTour", resourceCulture);
            }
        }

        internal static Bitmap ExceptionRowCount
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("ExceptionRowCount", resourceCulture);
            }
        }

        internal static Bitmap execute_script
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("execute_script", resourceCulture);
            }
        }

        internal static Bitmap ExecuteScript
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("ExecuteScript", resourceCulture);
            }
        }

        internal static Bitmap export_wizard
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("export_wizard", resourceCulture);
            }
        }

        internal static Bitmap ExportDataAndEmailTour
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("ExportDataAndEmailTour", resourceCulture);
            }
        }

        internal static Bitmap find_and_replace
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("find_and_replace", resourceCulture);
            }
        }

        internal static Bitmap ftp_file
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("ftp_file", resourceCulture);
            }
        }

        internal static Bitmap group_activities
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("group_activities", resourceCulture);
            }
        }

        internal static Bitmap if_condition
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("if_condition", resourceCulture);
            }
        }

        internal static Bitmap import_wizard
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("import_wizard", resourceCulture);
            }
        }

        internal static Bitmap ImportWizardTour
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("ImportWizardTour", resourceCulture);
            }
        }

        internal static Bitmap left_to_right
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("left_to_right", resourceCulture);
            }
        }

        internal static Bitmap local_storage
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("local_storage", resourceCulture);
            }
        }

        internal static Bitmap log_comment
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("log_comment", resourceCulture);
            }
        }

        internal static Bitmap loop_connections
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("loop_connections", resourceCulture);
            }
        }

        internal static Bitmap loop_dataset
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("loop_dataset", resourceCulture);
            }
        }

        internal static Bitmap LoopDatasetTour
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("LoopDatasetTour", resourceCulture);
            }
        }

        internal static Bitmap parallel
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("parallel", resourceCulture);
            }
        }

        internal static Bitmap pause
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pause", resourceCulture);
            }
        }

        internal static Bitmap Quickstart_Automation_Tip
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("Quickstart_Automation_Tip", resourceCulture);
            }
        }

        internal static Bitmap RefreshSnapshot
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("RefreshSnapshot", resourceCulture);
            }
        }

        internal static Bitmap right_to_left
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("right_to_left", resourceCulture);
            }
        }

        internal static Bitmap run_automation_script
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("run_automation_script", resourceCulture);
            }
        }

        internal static Bitmap run_program
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("run_program", resourceCulture);
            }
        }

        internal static Bitmap SaveAndSchedule_Analyst
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("SaveAndSchedule_Analyst", resourceCulture);
            }
        }

        internal static Bitmap SaveAndSchedule_Studio
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("SaveAndSchedule_Studio", resourceCulture);
            }
        }

        internal static Bitmap sbtnBuildExpression
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("sbtnBuildExpression", resourceCulture);
            }
        }

        internal static Bitmap schema_compare
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("schema_compare", resourceCulture);
            }
        }

        internal static Bitmap select_to_editor_wiht_results
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("select_to_editor_wiht_results", resourceCulture);
            }
        }

        internal static Bitmap select_to_file
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("select_to_file", resourceCulture);
            }
        }

        internal static Bitmap set_variable
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("set_variable", resourceCulture);
            }
        }

        internal static Bitmap set_variable_value
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("set_variable_value", resourceCulture);
            }
        }

        internal static Bitmap toad_pivot_grid
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("toad_pivot_grid", resourceCulture);
            }
        }

        internal static Bitmap toad_report
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("toad_report", resourceCulture);
            }
        }

        internal static Bitmap WB_Export_to_Excel_32
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("WB_Export_to_Excel_32", resourceCulture);
            }
        }

        internal static Bitmap WB_SQL_query_32
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("WB_SQL_query_32", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("Quest.Toad.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        internal static Bitmap zip_file
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("zip_file", resourceCulture);
            }
        }
    }
}
