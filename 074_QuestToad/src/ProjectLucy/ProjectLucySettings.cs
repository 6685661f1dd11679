/*
 * Holds the Project Lucy module's settings: an encrypted user token, a few UI and upload flags,
 * and a synchronized hashtable of per-server settings keyed by provider type and host name. A
 * static constructor subscribes to application events. A password-key change re-encrypts the
 * stored token, a new connection refreshes the form, and a modified or removed connection moves or
 * drops the matching server entry and saves. The object is reached through Instance, and
 * GetSettings creates and adds a server entry the first time a key is looked up.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Grouping;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
  [Serializable]
  public sealed class ProjectLucySettings : ModuleSettings
  {
    public const string SettingId = "ProjectLucy";
    private string userTokenEncrypted;
    private bool openReportsInToad;
    private bool infoPanelCollapsed;
    private volatile bool autoUploadEnabled;

    static ProjectLucySettings()
    {
      // Subscribed once, when the type is first used; each handler works on Instance rather than
      // on a particular object.
      ToadSettings.ConvertPasswordEvent += ToadSettings_ConvertPasswordEvent;
      NotificationManager.ConnectionModifiedEvent += NotificationManager_ConnectionModifiedEvent;
      NotificationManager.ConnectionCreatedEvent += NotificationManager_ConnectionCreatedEvent;
    }

    private static void NotificationManager_ConnectionCreatedEvent(object sender, ConnectionEventArgs e)
    {
      // An open Project Lucy document lists a connection made after it opened.
      ProjectLucyForm.RefreshData();
    }

    private static void NotificationManager_ConnectionModifiedEvent(object sender, ConnectHierarchyEventArgs e)
    {
      // Only nodes with connection options have a provider and host to build a key from.
      if (e.Node.ConnectOptions == null)
      {
        return;
      }
      if (e.Action == HierarchyNodeAction.Modified)
      {
        string key = GetKey(e.Node.ConnectOptions);
        // The Hashtable indexer gives null for a missing key, so null means the edited
        // connection's new key has no entry yet.
        ProjectLucyServerSettings settings = (ProjectLucyServerSettings)Instance.ServersSettingsDic[key];
        if (settings == null)
        {
          foreach (ProjectLucyServerSettings projectLucyServerSettings in Instance.ServersSettingsDic.Values)
          {
            // The predicate accepts every node, so this only asks whether any connection still
            // matches the stored entry; an entry with no match is taken to belong to the edited
            // connection.
            Node nodeWithSameMediator = ProjectLucyController.FindConnectionNode(projectLucyServerSettings, null, (x) =>
              {
                return true;
              });
            if (nodeWithSameMediator == null)
            {
              // Changing these fields does not change the dictionary key, so the entry is moved
              // from its old key to the new one.
              string oldKey = projectLucyServerSettings.ProviderType + "-" + projectLucyServerSettings.HostName;
              projectLucyServerSettings.ProviderType = e.Node.ConnectOptions.ProviderType;
              projectLucyServerSettings.HostName = e.Node.ConnectOptions.HostName;
              // The old key is removed before the entry is stored under the new key, so it is not
              // kept twice.
              Instance.ServersSettingsDic.Remove(oldKey);
              Instance.ServersSettingsDic[key] = projectLucyServerSettings;
              Instance.Save();
              ProjectLucyForm.RefreshData();
              // Only the first unmatched entry is moved.
              break;
            }
          }
        }
      }
      else if (e.Action == HierarchyNodeAction.Removed)
      {
        string key = GetKey(e.Node.ConnectOptions);
        ProjectLucyServerSettings settings = (ProjectLucyServerSettings)Instance.ServersSettingsDic[key];
        if (settings != null)
        {
          var nodeWithSameMediator = ProjectLucyController.FindConnectionNode(settings, null, (x) =>
            {
              // Excluding the node being removed asks whether another connection still uses this
              // provider and host; the entry is dropped only when none does.
              return x != e.Node;
            });
          if (nodeWithSameMediator == null)
          {
            Instance.ServersSettingsDic.Remove(key);
            Instance.Save();
          }
        }
      }
    }

    private static void ToadSettings_ConvertPasswordEvent(object sender, SymmetricAlgorithm fromDes, SymmetricAlgorithm toDes)
    {
      // Decrypts with the old algorithm and encrypts with the new one, so the stored token stays
      // readable after the key change.
      Instance.userTokenEncrypted = Encryption.Encrypt(Encryption.Decrypt(Instance.userTokenEncrypted, fromDes), toDes);
    }

    /// <summary>
    /// Gets or sets the string containing user token encrypted.
    /// </summary>
    [System.ComponentModel.DefaultValue(null)]
    public string UserTokenEncrypted
    {
      get { return userTokenEncrypted; }
      set { userTokenEncrypted = value; }
    }

    [NonSerializedProperty]
    public string UserToken
    {
      get
      {
        // Only the encrypted form is kept in a field; each read decrypts it and each write
        // encrypts it.
        return Encryption.Decrypt(userTokenEncrypted);
      }
      set
      {
        userTokenEncrypted = Encryption.Encrypt(value);
      }
    }

    [System.ComponentModel.DefaultValue(false)]
    public bool OpenReportsInToad
    {
      get { return openReportsInToad; }
      set { openReportsInToad = value; }
    }

    [System.ComponentModel.DefaultValue(false)]
    public bool InfoPanelCollapsed
    {
      get { return infoPanelCollapsed; }
      set { infoPanelCollapsed = value; }
    }

    [System.ComponentModel.DefaultValue(false)]
    public bool AutoUploadEnabled
    {
      get { return autoUploadEnabled; }
      set { autoUploadEnabled = value; }
    }

    /// <summary>
    /// Hashtable.Synchronized puts a lock around each single read or write on the table.
    /// </summary>
    private Hashtable serverSettingsDic = Hashtable.Synchronized(new Hashtable());

    public Hashtable ServersSettingsDic
    {
      get { return serverSettingsDic; }
      set { serverSettingsDic = value; }
    }

    public static ProjectLucyServerSettings GetSettings(ConnectMediator mediator)
    {
      // Connections with the same provider type and host name share one entry.
      string key = GetKey(mediator);
      ProjectLucyServerSettings settings = (ProjectLucyServerSettings)Instance.serverSettingsDic[key];
      if (settings == null)
      {
        settings = new ProjectLucyServerSettings();
        settings.ProviderType = mediator.ProviderType;
        settings.HostName = mediator.HostName;
        // The new entry is added to the table but not saved here.
        Instance.serverSettingsDic.Add(key, settings);
      }

      return settings;
    }

    public static string GetKey(ConnectMediator mediator)
    {
      // Provider P and host H give the key "P-H".
      return mediator.ProviderType + "-" + mediator.HostName;
    }

    public ProjectLucySettings()
    {

    }

    public ProjectLucySettings(SerializationInfo sinfo, StreamingContext sc)
      : base(sinfo, sc)
    {

    }

    public static new ProjectLucySettings Instance
    {
      get
      {
        // Looks the object up by type through ModuleSettings.GetInstance and casts it to this
        // class.
        return (ProjectLucySettings)GetInstance(typeof(ProjectLucySettings));
      }
    }
  }
}
