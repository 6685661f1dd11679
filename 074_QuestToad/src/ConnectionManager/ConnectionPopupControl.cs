/*
 * Shows a drop-down list of the visible connections, with the documents open on each one as child
 * rows, so the user can switch the active document and the current connection. UpdateList builds
 * the child controls on its first call and groups the main form's documents by connection into
 * documentMap. It then adds one root node per connection. DocumentFormForConnection reads that map
 * and the link check box to choose each connection's target document. That choice feeds the
 * Document column, tooltips, child-row visibility and selectNode, which a click or Enter/Space
 * triggers. The check box is moved onto the popup's parent and placed in its bottom strip whenever
 * a size changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using Quest.Toad.Gui;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.ConnectionManager {
  public class ConnectionPopupControl : DevExpress.XtraEditors.PopupContainerControl {
    // Child controls
    private IContainer components;
    private DevExpress.XtraTreeList.TreeList treeList;
    private DevExpress.XtraTreeList.Columns.TreeListColumn connectionColumn;
    private DevExpress.XtraTreeList.Columns.TreeListColumn documentColumn;
    private DevExpress.XtraEditors.CheckEdit linkConnectionCheck;
    private ImageList indicatorImages;

    /// <summary>
    /// Stays null until the first UpdateList and is rebuilt on every call, so
    /// DocumentFormForConnection and anything that calls it must run after UpdateList. Each list is
    /// created only when a document is added to it, so no list is empty.
    /// </summary>
    Dictionary<IConnection, List<DocumentForm>> documentMap;
    /// <summary>
    /// Maps each category to its dot image in indicatorImages. It outlives UpdateList calls, so
    /// each category's bitmap is drawn only once per control.
    /// </summary>
    Dictionary<ConnectMediatorCategory, int> categoryImageIndexes = new Dictionary<ConnectMediatorCategory, int>();

    /// <summary>
    /// Only the size is set here; the child controls are built later by UpdateList. The saved size
    /// is used only if both sides reach the 50x20 minimum, so a saved 30x300 is ignored and 400x200
    /// is kept.
    /// </summary>
    public ConnectionPopupControl() {
      MinimumSize = new Size(50, 20);
      Size = new Size(400, 200);
      Size size = Global.Settings.ConnectionPopupSize;
      if(size.Width>=MinimumSize.Width && size.Height>=MinimumSize.Height)
        Size = size;
    }

    protected override void Dispose(bool disposing) {
      if(disposing && components != null) {
        components.Dispose();
        indicatorImages.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Called once, from UpdateList while treeList is still null. BeginInit/EndInit and
    /// SuspendLayout bracket the setup so the controls don't lay out or refresh on every property
    /// change.
    /// </summary>
    private void CreateChilds() {
      treeList = new ConnectionTreeList();
      connectionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      documentColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      linkConnectionCheck = new DevExpress.XtraEditors.CheckEdit();
      ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.linkConnectionCheck.Properties)).BeginInit();
      this.SuspendLayout();

      this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.connectionColumn,
            this.documentColumn});
      this.treeList.Dock = DockStyle.Fill;
      this.treeList.Location = new System.Drawing.Point(0, 0);
      this.treeList.Name = "treeList";
      // Rows are read-only and double-click does not expand them, because a click selects a row;
      // typing jumps to a matching row instead.
      this.treeList.OptionsBehavior.AllowExpandOnDblClick = false;
      this.treeList.OptionsBehavior.Editable = false;
      this.treeList.OptionsBehavior.ResizeNodes = false;
      this.treeList.OptionsBehavior.AllowIncrementalSearch = true;
      this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.treeList.OptionsMenu.EnableColumnMenu = false;
      this.treeList.OptionsMenu.EnableFooterMenu = false;
      this.treeList.OptionsView.ShowHorzLines = false;
      this.treeList.OptionsView.ShowIndicator = false;
      this.treeList.OptionsView.ShowVertLines = false;
      this.treeList.OptionsView.ShowFocusedFrame = false;
      this.treeList.OptionsView.ShowIndentAsRowStyle = true;
      this.treeList.TabIndex = 4;

      this.connectionColumn.Caption = Global.GetString(typeof(ConnectionPopupControl), "Connection");
      this.connectionColumn.FieldName = "Connection";
      this.connectionColumn.Name = "connectionColumn";
      this.connectionColumn.OptionsColumn.AllowEdit = false;
      this.connectionColumn.OptionsColumn.ReadOnly = true;
      this.connectionColumn.OptionsColumn.AllowMove = false;
      this.connectionColumn.Visible = true;
      this.connectionColumn.VisibleIndex = 0;
      this.connectionColumn.Width = 150;

      this.documentColumn.Caption = Global.GetString(typeof(ConnectionPopupControl), "Document");
      this.documentColumn.FieldName = "Document";
      this.documentColumn.Name = "documentColumn";
      this.documentColumn.OptionsColumn.AllowEdit = false;
      this.documentColumn.OptionsColumn.ReadOnly = true;
      this.documentColumn.OptionsColumn.AllowMove = false;
      this.documentColumn.Visible = true;
      this.documentColumn.VisibleIndex = 1;

      this.linkConnectionCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      // This position and size are only starting values; ConnectionPopupControl_SizeChanged sets
      // the real top and width once the check box sits on the parent.
      this.linkConnectionCheck.Location = new System.Drawing.Point(28, 327);
      this.linkConnectionCheck.Name = "linkConnectionCheck";
      this.linkConnectionCheck.Properties.Caption = Global.GetString(typeof(ConnectionPopupControl), "Change the connection of the current document if possible");
      this.linkConnectionCheck.Size = new System.Drawing.Size(745, 19);
      this.linkConnectionCheck.TabIndex = 5;
      this.linkConnectionCheck.CheckStateChanged += new System.EventHandler(this.linkConnectionCheck_CheckStateChanged);

      Controls.Add(this.linkConnectionCheck);
      Controls.Add(this.treeList);
      this.Name = "ConnectionPopupControl";
      ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.linkConnectionCheck.Properties)).EndInit();

      // Setup custom drawing images and events
      treeList.StateImageList = Global.ImageList;
      // The first image is a fully transparent 16x16 bitmap, so index 0 draws nothing and category
      // dots start at index 1.
      indicatorImages = new ImageList();
      indicatorImages.ImageSize = new Size(16, 16);
      Bitmap bitmap = new Bitmap(16, 16);
      using(Graphics gfx = Graphics.FromImage(bitmap)) {
        gfx.Clear(Color.Transparent);
      }
      indicatorImages.Images.Add(bitmap);
      // The check box starts hidden, but its Checked state still steers DocumentFormForConnection.
      linkConnectionCheck.Visible = false;

      ParentChanged += new EventHandler(ConnectionPopupControl_ParentChanged);
      SizeChanged += new EventHandler(ConnectionPopupControl_SizeChanged);
      treeList.KeyDown += new KeyEventHandler(treeList_KeyDown);
      treeList.MouseClick += new MouseEventHandler(treeList_MouseClick);
      treeList.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(this.treeList_CustomDrawNodeCell);
      treeList.GetToolTipController().GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(ToolTipController_GetActiveObjectInfo);

      ResumeLayout(false);
    }

    /// <summary>
    /// For document child rows in the Connection column, draws the document's icon right-aligned
    /// and centred vertically in place of the empty cell. For bounds of 150x20 at (0,0) and a 16x16
    /// icon, the image goes at (134,2). When the index is -1, e.Handled stays false and default
    /// drawing runs.
    /// </summary>
    void treeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e) {
      DocumentForm document = e.Node.Tag as DocumentForm;
      if(document!=null && e.Column==connectionColumn) {
        int index = MdiDocumentForm.DocumentImageIndex(document);
        if(index!=-1) {
          Image image = Global.ImageList.Images[index];
          Rectangle rect = e.Bounds;
          rect.Location = new Point(rect.Right-image.Size.Width, rect.Top+(rect.Height-image.Size.Height)/2);
          rect.Size = image.Size;

          e.Graphics.DrawImage(image, rect);
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Picks the document a connection would switch to, in this order. First comes the active
    /// document, even one on another connection, if the link box is checked and it can handle the
    /// connection. Next comes the active document if it already uses this connection. After that
    /// comes the first mapped document, and otherwise null.
    /// </summary>
    DocumentForm DocumentFormForConnection(IConnection connection) {
      DocumentForm current = Global.MainForm.ActiveDocument;
      if(current!=null && linkConnectionCheck.Checked && current.CanHandleUI(connection))
        return current;

      List<DocumentForm> documents;
      if(documentMap.TryGetValue(connection, out documents)) {
        if(documents.Contains(current))
          return current;

        return documents[0];
      }
      return null;
    }


    /// <summary>
    /// On a root row, the Document column shows the hint of the target document and any other
    /// column shows the connection's hint. On a child row, the tooltip shows that document's hint.
    /// </summary>
    void ToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e) {
      if(e.SelectedControl == treeList) {
        TreeListHitInfo hit = treeList.CalcHitInfo(e.ControlMousePosition);
        if(hit.Node!=null) {
          IConnection connection = hit.Node.Tag as IConnection;
          if(connection!=null) {
            if(hit.Column==documentColumn) {
              DocumentForm document = DocumentFormForConnection(connection);
              if(document!=null) {
                e.SelectedObject = document;
                e.Info = new DevExpress.Utils.ToolTipControlInfo(connection, document.DocumentHint());
              }
            }
            else {
              e.SelectedObject = connection;
              e.Info = new DevExpress.Utils.ToolTipControlInfo(connection, connection.Hint);
            }
          }
          else {
            DocumentForm document = hit.Node.Tag as DocumentForm;
            if(document!=null) {
              e.SelectedControl = document;
              e.Info = new DevExpress.Utils.ToolTipControlInfo(document, document.DocumentHint());
            }
          }
        }
      }
    }

    /// <summary>
    /// Only left clicks that land on a cell select a row, so clicks on expand buttons or empty
    /// space don't close the popup.
    /// </summary>
    private void treeList_MouseClick(object sender, MouseEventArgs e) {
      if(e.Button==MouseButtons.Left) {
        TreeListHitInfo hit = treeList.CalcHitInfo(e.Location);
        if(hit.HitInfoType==HitInfoType.Cell && hit.Node!=null) {
          selectNode(hit.Node);
        }
      }
    }

    /// <summary>
    /// Only unmodified Enter or Space selects the focused row; marking the key handled keeps it
    /// from reaching other handlers.
    /// </summary>
    void treeList_KeyDown(object sender, KeyEventArgs e) {
      if(e.Modifiers == Keys.None) {
        if(e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space) {
          if(treeList.FocusedNode != null) {
            selectNode(treeList.FocusedNode);
            e.Handled = true;
          }
        }
      }
    }

    /// <summary>
    /// Handles both the popup's own SizeChanged and its parent's, and does nothing before a parent
    /// exists. The gap between the parent's client height and the popup's height is the strip the
    /// check box is centred in. For a client height of 240, a popup height of 200 and a box height
    /// of 19, the gap is 40 and Top = 240 - 59/2 = 211. Each call also saves the current size to
    /// settings.
    /// </summary>
    void ConnectionPopupControl_SizeChanged(object sender, EventArgs e) {
      Control parentControl = Parent;
      if(parentControl != null) {
        int horizontalBorderWithin = parentControl.ClientRectangle.Height - Height;
        linkConnectionCheck.Top = parentControl.ClientRectangle.Height - (horizontalBorderWithin + linkConnectionCheck.Height) / 2;
        linkConnectionCheck.Width = parentControl.ClientRectangle.Width - 40 - linkConnectionCheck.Left;
        Global.Settings.ConnectionPopupSize = Size;
      }
    }

    /// <summary>
    /// Moves the check box onto the parent so it can sit in the area outside the popup itself. The
    /// handler is called directly with null arguments because it never reads them.
    /// </summary>
    void ConnectionPopupControl_ParentChanged(object sender, EventArgs e) {
      Control parentControl = Parent;
      if(parentControl != null) {
        linkConnectionCheck.Parent = parentControl;
        ConnectionPopupControl_SizeChanged(null, null);
        parentControl.SizeChanged += new EventHandler(ConnectionPopupControl_SizeChanged);
      }
    }

    /// <summary>
    /// Rebuilds the whole tree from the current documents and connections. It is safe to call
    /// repeatedly; child controls are built only on the first call.
    /// </summary>
    public void UpdateList() {
      if(treeList == null)
        CreateChilds();

      treeList.ClearNodes();

      // Create the document map
      documentMap = new Dictionary<IConnection, List<DocumentForm>>();
      foreach(DocumentForm document in Global.MainForm.Documents) {
        if(document.Connection != null) {
          List<DocumentForm> docList;
          if(!documentMap.TryGetValue(document.Connection, out docList)) {
            documentMap.Add(document.Connection, docList=new List<DocumentForm>());
          }
          docList.Add(document);
        }
      }
      // Reset here and set again only when a visible connection has a category, so without
      // categories no indicator images are shown.
      treeList.SelectImageList = null;

      // Update
      bool hasMultipleConnections = false;
      foreach(Connection connection in Global.Connections) {
        // The target document is looked up before the visibility check, so hidden connections
        // still pass through DocumentFormForConnection.
        DocumentForm documentForConnection = DocumentFormForConnection(connection);
        if(!connection.ConnectOptions.Visible) continue;

        string documentTitle = GetDocumentText(connection, documentForConnection);
        // The root row holds the connection name and the document text, and its Tag is the
        // connection object that the event handlers read back.
        TreeListNode rootNode = treeList.AppendNode(new object[] { connection.Name, documentTitle }, null, connection);
        rootNode.StateImageIndex = connection.ImageIndex;

        if(connection.ConnectOptions.Category != null) {
          int imageIndex;

          // The dot is an ellipse inset 3 px on every side, a 10x10 circle inside 16x16. Its index
          // is the image count before adding, so with the blank image and two earlier categories
          // the new index is 3.
          if(!categoryImageIndexes.TryGetValue(connection.ConnectOptions.Category, out imageIndex)) {
            Bitmap bitmap = new Bitmap(16, 16);
            using(Graphics gfx = Graphics.FromImage(bitmap)) {
              gfx.Clear(Color.Transparent);
              using(SolidBrush brush = new SolidBrush(connection.ConnectOptions.Category.Color)) {
                gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                gfx.FillEllipse(brush, 3, 3, bitmap.Size.Width - 6, bitmap.Size.Height - 6);
              }
            }

            imageIndex = indicatorImages.Images.Count;
            categoryImageIndexes[connection.ConnectOptions.Category] = imageIndex;
            indicatorImages.Images.Add(bitmap);
          }

          rootNode.ImageIndex = rootNode.SelectImageIndex = imageIndex;
          treeList.SelectImageList = indicatorImages;
        }

        // Append documents
        List<DocumentForm> documents;
        if(documentMap.TryGetValue(connection, out documents)) {
          foreach(DocumentForm document in documents) {
            // The Connection cell is left null because treeList_CustomDrawNodeCell draws the
            // document's icon there; the Tag holds the document for selectNode.
            treeList.AppendNode(new object[] { null, document.DocumentTitle() }, rootNode, document);
          }
        }

        // Should root be expanded(hidden)?
        hasMultipleConnections |= UpdateHasChildren(documentForConnection, rootNode);
        if(connection == Global.CurrentConnection)
          treeList.FocusedNode = rootNode;
      } // For each connection

      // Update root node expansion
      treeList.OptionsView.ShowRoot = hasMultipleConnections;
    }

    /// <summary>
    /// Returns "No Document" when there is no target. When the target uses a different connection,
    /// which happens only through the link option, its title gets an arrow prefix.
    /// </summary>
    string GetDocumentText(IConnection connection, DocumentForm document) {
      string documentTitle;
      if(document != null) {
        if(document.Connection != connection) {
          documentTitle = Global.GetString(typeof(ConnectionPopupControl), "→ {0}", document.DocumentTitle());
        }
        else {
          documentTitle = document.DocumentTitle();
        }
      }
      else {
        documentTitle = Global.GetString(typeof(ConnectionPopupControl), "No Document");
      }
      return documentTitle;
    }

    /// <summary>
    /// Rebuilds each root row's Document text and child visibility for the new link setting, then
    /// saves the setting. Every top-level node's Tag is a Connection, so the casts hold.
    /// </summary>
    void linkConnectionCheck_CheckStateChanged(object sender, System.EventArgs e) {
      // Update changed document for all connections
      bool hasMultipleDocuments = false;
      foreach(TreeListNode node in treeList.Nodes) {
        DocumentForm document = DocumentFormForConnection((IConnection)node.Tag);
        node[documentColumn] = GetDocumentText((Connection)node.Tag, document);

        hasMultipleDocuments |= UpdateHasChildren(document, node);
      }
      treeList.OptionsView.ShowRoot = hasMultipleDocuments;

      Global.Settings.PopupChangingConnectionChangesDocument = linkConnectionCheck.Checked;
    }

    /// <summary>
    /// Hides the child row of the target document, since the root's Document column already shows
    /// it. For children A and B with target A, only B stays visible and the node keeps its
    /// children. A target on another connection leaves all children visible. With no visible child,
    /// the node collapses and its expand button goes away.
    /// </summary>
    static bool UpdateHasChildren(DocumentForm document, TreeListNode node) {
      int docCount = 0;
      foreach(TreeListNode docNode in node.Nodes) {
        if(docNode.Tag == document) {
          docNode.Visible = false;
        }
        else {
          docNode.Visible = true;
          docCount++;
        }
      }
      if(docCount > 0)
        node.HasChildren = true;
      else {
        node.Expanded = false;
        node.HasChildren = false;
      }

      return node.HasChildren;
    }

    /// <summary>
    /// The popup is closed before the active document changes. A document row just activates that
    /// document. A connection row activates the target document and assigns it this connection,
    /// which may switch a document from another connection when the link box is checked. The
    /// connection then becomes the current one.
    /// </summary>
    void selectNode(TreeListNode node) {
      DocumentForm document = node.Tag as DocumentForm;
      if(document != null) {
        OwnerEdit.ClosePopup();
        Global.MainForm.ActiveDocument = document;
      }
      else {
        IConnection connection = node.Tag as IConnection;
        if(connection != null) {
          OwnerEdit.ClosePopup();
          DocumentForm current = DocumentFormForConnection(connection);
          if(current != null) {
            Global.MainForm.ActiveDocument = current;
            current.Connection = connection;
          }
          Global.CurrentConnection = (Connection)connection;
        }
      }
    }

    /// <summary>
    /// Left on a child collapses its parent; on an expanded root it collapses the root, and
    /// otherwise focus moves to the previous visible row. Right on a row with children expands it
    /// and moves focus to the next visible row, its first child; otherwise focus just moves to the
    /// next row. Keys left unhandled go to the base tree list.
    /// </summary>
    class ConnectionTreeList : Quest.Toad.TreeList.ToadTreeList {
      protected override void OnKeyDown(KeyEventArgs e) {
        if(e.KeyCode == Keys.Left) {
          if(FocusedNode!=null) {
            if(FocusedNode.ParentNode!=null) {
              FocusedNode.ParentNode.Expanded = false;
              e.Handled = true;
            }
            else if(FocusedNode.HasChildren && FocusedNode.Expanded) {
              FocusedNode.Expanded = false;
              e.Handled = true;
            }
            else if(FocusedNode.PrevVisibleNode!=null) {
              FocusedNode = FocusedNode.PrevVisibleNode;
              e.Handled = true;
            }
          }
        }
        else if(e.KeyCode == Keys.Right) {
          if(FocusedNode!=null && FocusedNode.HasChildren) {
            FocusedNode.Expanded = true;
            FocusedNode = FocusedNode.NextVisibleNode;
            e.Handled = true;
          }
          else if(FocusedNode!=null && FocusedNode.NextVisibleNode!=null) {
            FocusedNode = FocusedNode.NextVisibleNode;
            e.Handled = true;
          }
        }
        if(!e.Handled) base.OnKeyDown(e);
      }
    }
  }
}
