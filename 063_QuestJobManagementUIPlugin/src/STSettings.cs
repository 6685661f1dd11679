/*
 * Serializable module settings that persist the job manager's server rows and grid data. Instance
 * fetches the settings object from the base class by type and casts it. ServerNames holds the
 * six-slot rows written by STServerCol.Save.
 */
using System;
using Quest.Toad.Settings;
using System.Runtime.Serialization;


namespace Quest.JobManagement.UI.Plugin
{

    [Serializable()]
    public class STSettings : ModuleSettings
    {
        /// <summary>
        /// Identifier string for this settings module.
        /// </summary>
        public const string SettingId = "ShedulerTask";
        /// <summary>
        /// Starts as an empty array, so loading fresh settings gives zero saved rows and no null to
        /// handle.
        /// </summary>
        private object[][] m_ServerNames = new object[0][];
        private byte[][] m_GridsSettings = new byte[0][];
        private string m_strTestField = "";

        public STSettings() { }
        /// <summary>
        /// Serialization constructor that leaves restoring the state to the base class.
        /// </summary>
        public STSettings(SerializationInfo sinfo, StreamingContext sc)
            : base(sinfo, sc)
        {
        }        

       
        public static STSettings Instance
        {
            get
            {
                return ((STSettings)STSettings.GetInstance(typeof(STSettings)));
            }
        }

        public string TestField
        {
            get
            {
                return m_strTestField;
            }
            set
            {
                m_strTestField = value;
            }
        }

        public object[][] ServerNames
        {
            get
            {
                return m_ServerNames;
            }
            set
            {
                m_ServerNames = value;
            }
        }

        public byte[][] GridsSettings
        {
            get
            {
                return m_GridsSettings;
            }
            set
            {
                m_GridsSettings = value;
            }
        }
    }

}
