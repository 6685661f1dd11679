using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
  /// <summary>
  /// Describes a MySQL trigger: its table, its timing and event, and its body text.
  /// </summary>
  public class CNSMTrigger : CNSMNode
  {
    #region Fields
    /// <summary>
    /// The body is held in a TextStorage rather than in a plain string.
    /// </summary>
    private TextStorage m_tsText = new TextStorage();
    private string m_sTableSchema = null;
    private string m_sTableName = null;
    private string m_sActionTiming = null;
    private string m_sEventManipulation = null;
    private string m_sActionOrientation = null;
    #endregion Fields
    #region Properties
    /// <summary>
    /// Trigger table schema.
    /// </summary>
    public string TableSchema
    {
      get { return m_sTableSchema; }
      set { m_sTableSchema = value; }
    }

    /// <summary>
    /// Trigger table name.
    /// </summary>
    public string TableName
    {
      get { return m_sTableName; }
      set { m_sTableName = value; }
    }

    /// <summary>
    /// Fires event manipulations.
    /// INSERT, DELETE or UPDATE
    /// </summary>
    public string EventManipulation {
      get { return m_sEventManipulation;  }
      set {  m_sEventManipulation = value; }
    }

    /// <summary>
    /// Gets action timing.
    /// </summary>
    public string ActionTiming
    {
      get { return m_sActionTiming; }
      set { m_sActionTiming = value;  }
    }

    /// <summary>
    /// Gets action orientation.
    /// </summary>
    public string ActionOrientation
    {
      get { return m_sActionOrientation; }
      set { m_sActionOrientation = value;  }
    }

    /// <summary>
    /// Gets/sets trigger definition body.
    /// </summary>
    public string Text
    {
      get { return m_tsText.Text; }
      set { m_tsText.Text = value; }
    }

    /// <summary>
    /// Gets current object type.
    /// </summary>
    public override SQLObject ItemType
    {
      get { return SQLObject.Trigger; }
    }
    #endregion Properties
  }
}
