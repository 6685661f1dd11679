/*
 * Shows the source of a code object as a child node. Processing state and the Updated event are
 * delegated to the parent CodeTrl. Show builds a read-only editor that loads the parent's source
 * at once and reloads it on each update.
 */
using System;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.FastData;
using System.Windows.Forms;

namespace Quest.Toad.MySQL.Trl
{
  /// <summary>
  /// Display source of a code object
  /// </summary>
  public sealed class CodeSourceTrl : BaseTrl, ITrlShow, ITrlUpdate, ITrlHelpTopic
  {
    private CodeTrl parent;

    public CodeSourceTrl( CodeTrl parent, string location, IConnection connection )
      : base( location, connection )
    {
      this.parent = parent;
      Name = Global.GetString( typeof( CodeSourceTrl ), "Source" );

    }

    public Control Show()
    {
      return new CodeControl( this );
    }

    public bool Processing
    {
      get { return parent.Processing; }
    }

    public bool BackgroundProcessing
    {
      get { return parent.BackgroundProcessing; }
      set { parent.BackgroundProcessing = value; }
    }

    /// <summary>
    /// Subscribers attach directly to the parent, so updates raised by the parent reach them.
    /// </summary>
    public event EventHandler Updated
    {
      add { parent.Updated += value; }
      remove { parent.Updated -= value; }
    }

    public string HelpTopic
    {
      get { return "Source.htm"; }
    }

    public string HelpFile
    {
      get { return "TS10.chm"; }
    }

    sealed class CodeControl : EditorControl
    {
      private CodeSourceTrl trl;

      public CodeControl( CodeSourceTrl trl )
      {
        ReadOnly = true;
        this.trl = trl;
        trl_Updated( null, null );
        // Loading before subscribing means the text is present even if no update ever fires.
        trl.Updated += new EventHandler( trl_Updated );
      }

      protected override void Dispose( bool disposing )
      {
        // A new delegate for the same method and target compares equal, so this removes the
        // subscription. The parent then no longer references the disposed control.
        trl.Updated -= new EventHandler( trl_Updated );
        base.Dispose( disposing );
      }

      private void trl_Updated( object sender, EventArgs e )
      {
        LoadString( trl.parent.Source );
      }
    }
  }
}
