/*
 * Extends the DevExpress label so that RichText may contain <link id="...">text</link> markup,
 * shown as underlined blue text that raises LinkClicked with the link's id when left-clicked.
 * Setting RichText converts the markup and records each link's character range in the visible
 * text. On first mouse use, the label's rendered text blocks, read by reflection from ViewInfo,
 * are mapped to those ranges. Mouse moves and clicks then hit-test block bounds to find a link,
 * and resizing or new text discards the mapping so it is rebuilt.
 */
using System.Text.RegularExpressions;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Controls
{
  public partial class LabelControlAdv: LabelControl
  {
    public LabelControlAdv()
    {
      InitializeComponent();
      // This must be on so the <u> and <color> tags that ConvertString emits render as formatting
      // instead of appearing literally.
      base.AllowHtmlString = true;
    }

    #region Link

    private sealed class Link
    {
      public Link(string id, int offset, int length)
      {
        m_args = new TextLinkEventArgs(id);
        m_offset = offset;
        m_length = length;
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly int m_offset;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly int m_length;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly TextLinkEventArgs m_args;

      public int Offset
      {
        [DebuggerStepThrough]
        get
        {
          return m_offset;
        }
      }

      public int Length
      {
        [DebuggerStepThrough]
        get
        {
          return m_length;
        }
      }

      /// <summary>
      /// This is the inclusive index of the last character, so a link at offset 1 with length 2
      /// ends at 2. The link regex needs at least one character of text, so the length is never
      /// zero.
      /// </summary>
      public int EndOffset
      {
        [DebuggerStepThrough]
        get
        {
          return Offset + Length - 1;
        }
      }

      public TextLinkEventArgs Args
      {
        [DebuggerStepThrough]
        get
        {
          return m_args;
        }
      }
    }

    #endregion

    private static readonly System.Text.RegularExpressions.Regex
      ms_searchLinks
        =
        new System.Text.RegularExpressions.Regex(
        "<link(\\s+id=\"(?<ID>.+?)\")>(?<TEXT>(.|\\s|\\n|\\r)+?)</link>",
        RegexOptions.IgnoreCase | RegexOptions.Multiline |
        RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Matches line breaks and formatting tags that produce no visible characters, so they can be
    /// removed before link positions are measured.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex
      ms_metaSymbols
        =
        new Regex(
        "\\r|\\n|(\\<(u|i|b|(br))\\>)|(\\</(u|i|b|(color)|(size))\\>)|(\\<((color)|(size))=.*?\\>)",
        RegexOptions.IgnoreCase | RegexOptions.Multiline |
        RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Risable text
    /// </summary>
    /// <remarks><para>Accepted tags: &lt;link id="..."&gt;object&lt;/link&gt;, &lt;u&gt;, &lt;i&gt;, &lt;b&gt;, &lt;color="..."&gt;.</para>
    /// <para>Must be closed tags: &lt;link&gt;&lt;any&gt;</para>
    /// </remarks>
    [Description("Gets or sets the label's text."),
    SettingsBindable(true),
    Editor(
      "System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
      typeof( System.Drawing.Design.UITypeEditor ) )]
    public string RichText
    {
      get
      {
        return m_text;
      }

      set
      {
        m_text = value;
        // Links are parsed from the given text, or from an empty string when it is null, while the
        // unconverted value stays in m_text for the getter.
        base.Text = ConvertString( value ?? string.Empty, out m_links );
        // The old block mapping belongs to the previous text, so it is dropped and rebuilt on the
        // next mouse event.
        m_linkMapping = null;
      }
    }

    private string m_text;

    private List<Link> m_links;

    private Dictionary<int, Link> m_linkMapping;

    #region base

    [
    DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
    Browsable( false )
    ]
    public sealed override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
      }
    }

    protected override void OnResize( EventArgs e )
    {
      base.OnResize( e );
      // A resize can rewrap the text into different blocks, so the mapping is rebuilt lazily.
      m_linkMapping = null;
    }

    protected override void OnMouseMove( MouseEventArgs e )
    {
      base.OnMouseMove( e );
      var link = getLink( e.Location );
      if( ReferenceEquals( link, null ) )
      {
        Cursor = Cursors.Default;
        return;
      }
      Cursor = Cursors.Hand;
    }

    protected override void OnMouseDown( MouseEventArgs e )
    {
      base.OnMouseDown( e );
      if( e.Button != MouseButtons.Left )
      {
        return;
      }
      var link = getLink( e.Location );
      if( ReferenceEquals( link, null ) )
      {
        return;
      }
      OnLinkClicked( link.Args );
    }

    protected override void OnMouseLeave( EventArgs e )
    {
      base.OnMouseLeave( e );
      Cursor = Cursors.Default;
    }

    #endregion

    #region parse string

    #region ConvertString

    private static string ConvertString(string text, out List<Link> links)
    {
      links = new List<Link>();

      // Links are matched on text with formatting and line breaks stripped, so positions line up
      // with rendered characters; only the link tags themselves still take up room and are
      // corrected below.
      var match = ms_searchLinks.Match( ms_metaSymbols.Replace( text, string.Empty ) );
      int offset = 0;
      for( ; match.Success; match = match.NextMatch() )
      {
        var link = new Link( match.Groups["ID"].Value, offset + match.Index, match.Groups["TEXT"].Length );
        links.Add( link );
        // A link's tags are invisible, so every later position moves back by the tag length. For
        // a<link id="x">bc</link>d the match is at 1 with length 22 and text length 2, so offset
        // becomes -20 and a following link found at 30 is recorded at 10.
        offset += (link.Length - match.Length);
      }

      // The replacement runs on the original text, so its other tags and line breaks are kept for
      // rendering.
      return ms_searchLinks.Replace( text, "<u><color=blue>${TEXT}</color></u>" );
    }

    #endregion

    #region GetProperty

    /// <summary>
    /// Reads an instance property through reflection by case-insensitive name, searching only
    /// non-public members, and returns null when none exists.
    /// </summary>
    private static object GetProperty(object obj, string name)
    {
      var property = obj.GetType().GetProperty( name, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty);
      if( ReferenceEquals( property, null ) )
      {
        return null;
      }
      return property.GetValue( obj, null );
    }

    #endregion

    #endregion link

    #region events

    #region LinkClicked

    public event EventHandler<TextLinkEventArgs> LinkClicked;

    private void OnLinkClicked(TextLinkEventArgs e)
    {
      if( !ReferenceEquals( LinkClicked, null ) )
      {
        LinkClicked( this, e );
      }
    }

    #endregion

    #endregion

    #region refresh

    private void refreshBlocks()
    {
      // Cleared first, so an early return leaves no mapping and getLink tries again on its next
      // call.
      m_linkMapping = null;

      var strInfo = (DevExpress.Utils.Text.StringInfo)GetProperty( ViewInfo, "StringInfo" );
      if( ReferenceEquals( m_links, null ) || m_links.Count == 0 || ReferenceEquals( strInfo, null ) )
      {
        return;
      }

      var blocks = StringInfoExtensions.Blocks( strInfo );

      m_linkMapping = new Dictionary<int, Link>( m_links.Count );
      int curBlockOffset = 0;

      int iLink = 0;
      Link link = m_links[iLink++];

      // A block is mapped to a link when its starting character offset lies between the link's
      // Offset and EndOffset. For a link at 1 with length 2 and blocks a, bc and d, block 0 starts
      // at 0 and is skipped. Block 1 starts at 1 and is mapped. Block 2 starts at 3, past the
      // link, and the walk ends because no links remain.
      for(int iBlock = 0; iBlock < blocks.Count; iBlock++)
      {
        var block = blocks[iBlock];
        if( curBlockOffset < link.Offset )
        {
          curBlockOffset += block.Text.Length;
          continue;
        }

        if( curBlockOffset <= link.EndOffset )
        {
          m_linkMapping.Add( iBlock, link );
          curBlockOffset += block.Text.Length;
          continue;
        }

        if( iLink == m_links.Count )
        {
          return;
        }

        link = m_links[iLink++];
        // This makes the loop test the same block again against the next link instead of skipping
        // it.
        --iBlock;
      }
    }

    private Link getLink(Point point)
    {
      if( ReferenceEquals( m_linkMapping, null ) )
      {
        refreshBlocks();
      }

      var strInfo = (DevExpress.Utils.Text.StringInfo)GetProperty( ViewInfo, "StringInfo" );
      if( ReferenceEquals( m_links, null ) || m_links.Count == 0 || ReferenceEquals( m_linkMapping, null ) || ReferenceEquals( strInfo, null ) )
      {
        return null;
      }

      var rects = StringInfoExtensions.BlocksBounds( strInfo );
      // Only the first block whose bounds contain the point is tested; if that block is not a link
      // block, the result is null.
      for( int i = 0; i < rects.Count; i++ )
      {
        if(!rects[i].Contains( point ))
        {
          continue;
        }

        Link link;
        if (m_linkMapping.TryGetValue( i, out link ))
        {
          return link;
        }
        break;
      }
      return null;
    }

    #endregion
  }
}
