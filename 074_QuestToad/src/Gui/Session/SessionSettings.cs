/*
 * Holds the options for one saved session: its name, its file location, whether it is saved on
 * exit, and which tool windows, customization and facility data it includes. FileName builds a
 * "Session" subfolder path from the name with a .tss extension, rooted in the application data
 * directory when Local is true and in the application directory otherwise. Per-facility choices
 * sit in a Hashtable keyed by facility path. Serialization is handed to ModuleSettings helpers.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.Session {
	[Serializable]
	public class SessionSettings : ISerializable  {

    private string name;
    private bool saveOnExit = true;
    private bool includeToolWindows = true;
    private bool includeCustomization = true;

    private Hashtable includedData = new Hashtable();

    
    private bool local = true;

    public SessionSettings() {
      
    }

    [DefaultValue(null)]
    public string Name
    {
      get { return name; }
      set { name = value; }
    }
    public string FileName {
      get {
        // For name "Work" this gives Session\Work.tss; a null name gives Session\.tss.
        string Folder = "Session" + "\\" + name + ".tss"; // Toad Session Settings
        if (local) {
          return Path.Combine(Global.ApplicationDataDirectory, Folder);
        } else {
          return Path.Combine(Global.ApplicationDirectory, Folder);
        }
      }
    }

    

    [DefaultValue(true)]
    public bool Local
    {
      get { return local; }
      set { local = value; }
    }

    [DefaultValue(true)]
    public bool SaveOnExit {
      get { return saveOnExit; }
      set { saveOnExit = value; }
    }

    [DefaultValue(true)]
    public bool IncludeToolWindows {
      get { return includeToolWindows; }
      set { includeToolWindows = value; }
    }

    [DefaultValue(true)]
    public bool IncludeCustomization {
      get { return includeCustomization; }
      set { includeCustomization = value; }
    }



    public Hashtable IncludedData {
      get { return includedData; }
      set { includedData = value; }
    }
    /// <summary>
    /// A facility counts as included when its path is a key, unless its StringCollection's first
    /// entry is empty: {""} returns false, while an empty collection returns true.
    /// </summary>
    public bool IsDataIncluded(Facility facility) {
      if (includedData.Contains(facility.Path)) {
        StringCollection opts = (StringCollection)includedData[facility.Path];
        if (opts.Count > 0 && opts[0].Length == 0)
          return false;

        return true;
      } else
        return false;
    }
    /// <summary>
    /// Returns null when the facility path has no entry.
    /// </summary>
    public StringCollection DataOptions(Facility facility) {
      return (StringCollection)includedData[facility.Path]; 
    }



    #region Serializable
    /// <summary>
    /// The runtime calls this when deserializing; ModuleSettings fills this instance from sinfo.
    /// </summary>
    public SessionSettings(SerializationInfo sinfo, StreamingContext sc) {
      ModuleSettings.CustomDeserializer(this, sinfo, sc);
    }

    public virtual void GetObjectData(SerializationInfo sinfo, StreamingContext context) {
      ModuleSettings.CustomSerializer(this, sinfo, context);
    }
    #endregion
    public override string ToString() {
      return name;
    }
	}
}
