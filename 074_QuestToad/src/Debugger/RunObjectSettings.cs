/*
 * A serializable settings module holding a table of start code, reached as a shared instance that
 * the base class looks up by this type.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.Debugger
{
    [Serializable]
    public sealed class RunObjectSettings : ModuleSettings
    {
        public const string SettingId = "RunObject";

        #region Constructors
        public RunObjectSettings()
        {
        }

        public RunObjectSettings(SerializationInfo sinfo, StreamingContext sc) : base(sinfo, sc)
        {
        }
        #endregion

        #region Properties
        public static RunObjectSettings Instance
        {
            get { return (RunObjectSettings) GetInstance(typeof (RunObjectSettings)); }
        }

        /// <summary>
        /// The table starts empty; the setter replaces it outright and does not reject null.
        /// </summary>
        public Hashtable StartCode
        {
            get { return startCode; }
            set { startCode = value; }
        }

        private Hashtable startCode = new Hashtable();
        #endregion
    }
}
