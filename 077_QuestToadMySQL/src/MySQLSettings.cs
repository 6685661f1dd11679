/*
 * Keeps the MySQL module's user settings under the id MySQL. It covers whether a script runs on
 * new connections and which file it is, whether notes and warnings are output, and the expanded
 * and filter states of the tuning view. Field initializers set the defaults, and the DefaultValue
 * attributes repeat them. Instance looks up the shared object through the ModuleSettings base.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;

using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL
{
  /// <summary>
  /// Settings for the MySQL provider are described in this class.
  /// The setting ID "MySQL" is reserved for MySQL settings.
  /// </summary>
  [Serializable()]
  public sealed class MySQLSettings : ModuleSettings
  {
    #region Setting Identifier Constant

    /// <summary>
    /// Settings identifier reserved for MySQL settings.
    /// </summary>
    public const string SettingId = "MySQL";

    #endregion

    #region Property Backing Fields

    private bool newConnectionScriptEnabled = true;
    /// <summary>
    /// Fixed at construction to Templates\Scripts\InitialMySql.Sql under the application directory.
    /// The property has no setter, so this path cannot be changed through it.
    /// </summary>
    private string newConnectionScript = Path.Combine( Global.ApplicationDirectory, "Templates\\Scripts\\InitialMySql.Sql");
    private bool outputNotes = true;
    private bool outputWarnings = true;
    private bool tuningHeaderExpanded = true;
    private bool tuningStatusExpanded = false;
    private bool tuningFilterAll = true;

    #endregion

    #region Property Implementation

    [DefaultValue(true)]
    public bool NewConnectionScriptEnabled
    {
      get { return newConnectionScriptEnabled; }
      set { newConnectionScriptEnabled = value; }
    }

    /// <summary>
    /// Read-only and without a DefaultValue attribute, unlike the other settings here.
    /// </summary>
    public string NewConnectionScript
    {
      get { return newConnectionScript; }
    }

    [DefaultValue(true)]
    public bool OutputNotes
    {
      get { return outputNotes; }
      set { outputNotes = value; }
    }

    [DefaultValue(true)]
    public bool OutputWarnings
    {
      get { return outputWarnings; }
      set { outputWarnings = value; }
    }

    [DefaultValue(true)]
    public bool TuningHeaderExpanded
    {
      get { return tuningHeaderExpanded; }
      set { tuningHeaderExpanded = value; }
    }

    [DefaultValue(false)]
    public bool TuningStatusExpanded
    {
      get { return tuningStatusExpanded; }
      set { tuningStatusExpanded = value; }
    }

    [DefaultValue(true)]
    public bool TuningFilterAll
    {
      get { return tuningFilterAll; }
      set { tuningFilterAll = value; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public MySQLSettings()
    {
    }

    /// <summary>
    /// Streaming constructor.
    /// </summary>
    /// <param name="sinfo">Serialization information.</param>
    /// <param name="sc">Streaming context.</param>
    public MySQLSettings( SerializationInfo sinfo, StreamingContext sc )
      : base( sinfo, sc )
    {
    }

    #endregion

    #region Singleton

    /// <summary>
    /// Returns what GetInstance yields for this type. The cast throws InvalidCastException if that
    /// object is of another type.
    /// </summary>
    public static MySQLSettings Instance
    {
      get
      {
        return (MySQLSettings)MySQLSettings.GetInstance( typeof( MySQLSettings ) );
      }
    }

    #endregion
  }
}
