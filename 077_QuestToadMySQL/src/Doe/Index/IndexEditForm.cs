/*
 * Edits a MySQL index, either a new one or an existing one, and turns the edits into scripts and
 * change notifications. Initialize builds a working IndexProperties, either fresh with the table
 * and schema taken from the opened item or as a clone of the saved index, and binds it to the
 * property grid. Whenever those properties change, properties_PropertiesUpdated rebuilds the
 * table-column list on the left and the index-column list on the right. The arrow buttons move
 * columns between the two lists and reorder the index list, keeping IndexProperties.IndexColumns
 * and the tree nodes in step. GetScript copies the ascending check marks back, validates, and
 * emits drop and create notifications.
 */
using System;
using System.Collections;
using Quest.Toad.Trl;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Util;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.Doe.Base;
using Quest.Toad.Doe;
using Quest.Toad.Notification;

namespace Quest.Toad.MySQL.Doe.Index
{
  public sealed partial class IndexEditForm : MySQLDoeForm
  {
    /// <summary>
    /// Saved state of an existing index; stays null on the create and table paths, which GetScript
    /// treats as "create new".
    /// </summary>
    private IndexProperties originalProperties;
    /// <summary>
    /// Working copy that the grid, name box and column lists all edit.
    /// </summary>
    private IndexProperties properties;

    public IndexEditForm()
    {
      InitializeComponent();

      this.FormHelpTopic = "Indexes\\Defining_Index_Properties.htm";
      this.FormHelpFile = "TS10.chm";
    }

    #region DoeForm methods

    /// <summary>
    /// The editor opens for an index, or for a table when a new index is to be added to it.
    /// </summary>
    protected override bool HandleType(ITrl trl)
    {
      return (trl is IndexTrl || trl is BaseTableTrl);
    }

    /// <summary>
    /// On the table path the table item is built with Extra cleared, then the same parser is turned
    /// into a database item for Schema. On the create path only the schema is known, so Table stays
    /// null until the user picks one.
    /// </summary>
    protected override void Initialize()
    {
      if (this.IsCreate || this.Trl is BaseTableTrl)
      {
        this.properties = new IndexProperties(this.Connection);

        if (this.Trl is BaseTableTrl)
        {
          TrlParser parser = new TrlParser(this.Trl);
          
          parser.Extra = null;
          ITrl table = TrlScheme.CreateTrl(parser.Trl, this.Connection);
          parser.Type = "DATABASE";
          parser.DatabaseObject = null;
          this.properties.Schema = TrlScheme.CreateTrl(parser.Trl, this.Connection);
          this.properties.Table = table;
        }
        else
        {
          TrlParser parser = new TrlParser(this.Trl);
          
          parser.Type = "DATABASE";
          this.properties.Schema = new DatabaseTrl(parser.Trl, this.Connection);
        }
      }
      else
      {
        // Clone so that edits never touch the saved state that GetScript compares against.
        this.originalProperties = IndexProperties.FromTrl(this.Trl);
        this.properties = (IndexProperties) this.originalProperties.Clone();
      }

      this.propertyGrid.SelectedObject = this.properties;
      
      if (!this.IsCreateLike)
      {
        this.nameEdit.EditValue = this.properties.Name;
      }
      else
      {
        // Create-like opens start with no name, even when the properties were cloned from an
        // existing index.
        this.properties.Name = null;
      }

      if (this.properties.IndexType == IndexTypeEnum.PrimaryKey)
      {
        this.nameEdit.Enabled = false;
      }

      this.properties.PropertiesUpdated += this.properties_PropertiesUpdated;
      // Called once by hand so both column lists are filled before the user sees the form.
      this.properties_PropertiesUpdated(null, null);

      this.RegisterObject(this.properties);
    }

    /// <summary>
    /// Both checks run before any notification is built, so a missing table and an empty column
    /// list are reported together.
    /// </summary>
    public override ScriptInfo GetScript()
    {
      // Commits a check box still being edited, so its value is read below.
      this.indexColumnTree.EndCurrentEdit();

      foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in this.indexColumnTree.Nodes)
      {
        IndexColumnProperties column = (IndexColumnProperties) node.Tag;
        // Value slot 1 holds the Ascending flag that the handlers put in each appended node.
        column.Ascending = (bool) node.GetValue(1);
      }

      ScriptInfo result = new ScriptInfo();

      if (this.properties.Table == null)
      {
        result.Errors.Add(new ScriptError(Global.GetString(typeof(IndexEditForm), "Specify table"),
                                          Global.GetString(typeof(IndexEditForm), "You haven't specified the table for the index"),
                                          this.generalPageControl, this.propertyGrid, "Table"));
      }

      if (this.properties.IndexColumns.Count == 0)
      {
        result.Errors.Add(new ScriptError(Global.GetString(typeof(IndexEditForm), "No columns"),
                                          Global.GetString(typeof(IndexEditForm), "No columns specified for index"),
                                          this.generalPageControl, this.tableColumnsTree, this.tableColumnsTree.Nodes.FirstNode));
      }

      if (result.Errors.Count == 0)
      {
        // A create-like open of an existing index is scripted as a plain create, not as a change.
        if (this.originalProperties == null || this.IsCreateLike)
        {
          TrlParser parser = new TrlParser(this.properties.Table);

          parser.Type = "INDEX";
          parser.Extra = new string[] { this.properties.Name };
          result.NotificationInfo.Add(new NotificationInfo(ObjectActivity.DependenciesReset, this.properties.Table));
          NotificationInfo newIndexStuff = new NotificationInfo(ObjectActivity.Created, TrlScheme.CreateTrl(parser.Trl, this.Connection));
          newIndexStuff.Append(this.properties.GenerateCreateString());
          result.NotificationInfo.Add(newIndexStuff);
        }
        else
        {
          string createString = this.properties.GenerateCreateString();

          // Comparing the generated CREATE text decides whether anything changed; if it is
          // identical, the result carries no notifications.
          if (createString != this.originalProperties.GenerateCreateString())
          {
            TrlParser parser = new TrlParser(this.originalProperties.Table);

            parser.Type = "INDEX";
            parser.Extra = new string[] { this.originalProperties.Name };

            NotificationInfo removeStuff = new NotificationInfo(ObjectActivity.Deleted, TrlScheme.CreateTrl(parser.Trl, this.Connection));

            removeStuff.Append(this.originalProperties.GenerateDropString());
            result.NotificationInfo.Add(removeStuff);

            // The old table also needs its dependencies reset when the index moved to another
            // table.
            if (this.originalProperties.Table.Location != this.properties.Table.Location)
            {
              result.NotificationInfo.Add(new NotificationInfo(ObjectActivity.DependenciesReset, this.originalProperties.Table));
            }

            parser = new TrlParser(this.properties.Table);
            parser.Type = "INDEX";
            parser.Extra = new string[] { this.properties.Name };

            result.NotificationInfo.Add(new NotificationInfo(ObjectActivity.DependenciesReset, this.properties.Table));

            NotificationInfo newIndexStuff = new NotificationInfo(ObjectActivity.Created, TrlScheme.CreateTrl(parser.Trl, this.Connection));
            
            newIndexStuff.Append(createString);
            result.NotificationInfo.Add(newIndexStuff);
          }
        }
      }

      return result;
    }

    #endregion

    #region Event handlers
    
    /// <summary>
    /// Primary keys keep their fixed name, so the name box follows IndexType on every update.
    /// </summary>
    private void properties_PropertiesUpdated(object sender, EventArgs e)
    {
      this.nameEdit.Enabled = (this.properties.IndexType != IndexTypeEnum.PrimaryKey);
      this.tableColumnsTree.ClearNodes();

      if (this.properties.AvailableColumns != null)
      {
        foreach (ITrl column in this.properties.AvailableColumns)
        {
          ITrlComment columnComment = column as ITrlComment;
          ITrlDatatype columnDatatype = column as ITrlDatatype;

          this.tableColumnsTree.AppendNode(new object[] { column.Name,
                                                          columnDatatype != null ? columnDatatype.Datatype : null,
                                                          columnComment != null ? columnComment.Comment : null }, null).Tag = column;
        }
      }

      this.indexColumnTree.ClearNodes();

      // Index columns are matched to available columns by Location; any with no match is removed
      // from IndexColumns, so when AvailableColumns is null every index column is dropped.
      foreach (IndexColumnProperties indexColumn in new Util.Iterators.IterIsolate(this.properties.IndexColumns))
      {
        bool found = false;

        if (this.properties.AvailableColumns != null)
        foreach (ITrl column in this.properties.AvailableColumns)
        {
          if (column.Location == indexColumn.ColumnTrl.Location)
          {
            this.indexColumnTree.AppendNode(new object[] { column.Name, indexColumn.Ascending }, null).Tag = indexColumn;
            found = true;
            break;
          }
        }

        if (!found)
        {
          this.properties.IndexColumns.Remove(indexColumn);
        }
      }
    }

    #region Index Tree events

    /// <summary>
    /// Adds the focused table column as an ascending index column, then moves focus to the next
    /// table column so several can be added in a row. On the last row focus does not move, so the
    /// button is disabled directly to block adding the same column twice.
    /// </summary>
    private void leftButton_Click(object sender, EventArgs e)
    {
      DevExpress.XtraTreeList.Nodes.TreeListNode node = this.tableColumnsTree.FocusedNode;

      if (node != null)
      {
        IndexColumnProperties column = new IndexColumnProperties((ITrl) node.Tag, true);

        this.properties.IndexColumns.Add(column);
        this.indexColumnTree.AppendNode(new object[] { column.ColumnTrl.Name, column.Ascending }, null).Tag = column;

        if (this.tableColumnsTree.FocusedNode.NextNode != null)
        {
          this.tableColumnsTree.FocusedNode = this.tableColumnsTree.FocusedNode.NextNode;
        }
        else
        {
          this.leftButton.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Removes the focused index column from both the model and the tree.
    /// </summary>
    private void rightButton_Click(object sender, EventArgs e)
    {
      DevExpress.XtraTreeList.Nodes.TreeListNode node = this.indexColumnTree.FocusedNode;

      if (node != null)
      {
        IndexColumnProperties column = (IndexColumnProperties) node.Tag;

        this.properties.IndexColumns.Remove(column);
        this.indexColumnTree.Nodes.Remove(node);
      }
    }

    /// <summary>
    /// Swaps the node at index with the one after it by re-appending every node from index onward.
    /// Example with nodes A,B,C,D and index 1: the list fills as [B], then [C,B], then [C,B,D];
    /// appending copies and removing the originals gives A,C,B,D. The focused node is replaced by
    /// its copy so focus follows the moved column.
    /// </summary>
    private void MoveIndex(DevExpress.XtraTreeList.Nodes.TreeListNode selectedNode,
      int index)
    {
      this.indexColumnTree.BeginUnboundLoad();

      {
        ArrayList nodesToAddInOrder = new ArrayList();
        for (int i = index; i < this.indexColumnTree.Nodes.Count; i++)
        {
          if (nodesToAddInOrder.Count == 1)
          {
            nodesToAddInOrder.Insert(0, indexColumnTree.Nodes[i]);
          }
          else
          {
            nodesToAddInOrder.Add(indexColumnTree.Nodes[i]);
          }
        }

        foreach (DevExpress.XtraTreeList.Nodes.TreeListNode nodeToAdd in nodesToAddInOrder)
        {
          DevExpress.XtraTreeList.Nodes.TreeListNode newNode =
            this.indexColumnTree.AppendNode(new object[] { nodeToAdd[0], nodeToAdd[1] }, null);

          newNode.Tag = nodeToAdd.Tag;
          if (nodeToAdd == selectedNode)
          {
            selectedNode = newNode;
          }

          this.indexColumnTree.Nodes.Remove(nodeToAdd);
        }
      }

      this.indexColumnTree.FocusedNode = selectedNode;

      this.indexColumnTree.EndUnboundLoad();

      // Node copies change which node is first or last, so the button states are recomputed; the
      // handler ignores its event arguments.
      this.indexColumnTree_FocusedNodeChanged(this, null);
    }

    private void upButton_Click(object sender, EventArgs e)
    {
      DevExpress.XtraTreeList.Nodes.TreeListNode node = this.indexColumnTree.FocusedNode;

      if (node != null)
      {
        // Moving up is the swap one position earlier, so it starts at the previous node; the first
        // node gives -1 and is skipped.
        int index = this.indexColumnTree.Nodes.IndexOf(this.indexColumnTree.FocusedNode) - 1;

        if (index >= 0)
        {
          MoveIndex(node, index);
        }
      }
    }

    private void downButton_Click(object sender, EventArgs e)
    {
      DevExpress.XtraTreeList.Nodes.TreeListNode node = this.indexColumnTree.FocusedNode;

      if (node != null)
      {
        // Moving down swaps the focused node with its successor.
        int index = this.indexColumnTree.Nodes.IndexOf(this.indexColumnTree.FocusedNode);

        if (index >= 0)
        {
          MoveIndex(node, index);
        }
      }
    }

    private void indexColumnTree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
    {
      DevExpress.XtraTreeList.Nodes.TreeListNode selectedNode = this.indexColumnTree.FocusedNode;

      if (selectedNode == null)
      {
        this.downButton.Enabled = this.upButton.Enabled = this.rightButton.Enabled = false;
        return;
      }

      // A single column can only be removed, never reordered.
      if (this.indexColumnTree.Nodes.Count == 1)
      {
        this.downButton.Enabled = this.upButton.Enabled = false;
        this.rightButton.Enabled = true;
        return;
      }

      this.upButton.Enabled = (this.indexColumnTree.Nodes.FirstNode != selectedNode);
      downButton.Enabled = (this.indexColumnTree.Nodes.LastNode != selectedNode);
      rightButton.Enabled = true;
    }

    private void tableColumnsTree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
    {
      if (e.Node == null)
      {
        this.leftButton.Enabled = false;
        return;
      }

      // The add button is disabled when the focused table column, matched by Location, is already
      // in the index.
      ITrl selectedNode = (ITrl) e.Node.Tag;
      bool addingEnabled = true;

      foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in this.indexColumnTree.Nodes)
      {
        IndexColumnProperties column = (IndexColumnProperties)node.Tag;

        if (selectedNode != null && column.ColumnTrl.Location == selectedNode.Location)
        {
          addingEnabled = false;
          break;
        }
      }

      this.leftButton.Enabled = addingEnabled;
    }

    private void nameEdit_EditValueChanged(object sender, EventArgs e)
    {
      // Assigns the typed text to both the control's Name and the index name.
      this.nameEdit.Name = this.properties.Name = this.nameEdit.Text;
    }

    #endregion

    #endregion
  }
}
