/*
 * Holds an in-memory set of tables and the relations between them, with the types that travel with
 * it: event arguments, read options, a modal confirmation form and a type filter for loading saved
 * files. A FastSet can be built from an ADO.NET DataSet and turned back into one; the return trip
 * locks every table while a single progress task covers all their conversion steps. Relations
 * refer to tables and columns by object, but by position when saved or cloned, so table order must
 * be kept. A handler on the table collection drops relations whose tables leave the set, and
 * nested descriptor types expose the tables to Windows Forms data binding.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Quest.FastData.Properties;

namespace Quest.FastData
{
    /// <summary>
    /// Event payload that carries one table; the field is readonly, so a handler cannot swap the
    /// table it received.
    /// </summary>
    public sealed class FastTableArgs : EventArgs
    {
        public readonly IFastTable Table;

        public FastTableArgs(IFastTable table)
        {
            Table = table;
        }
    }

    /// <summary>
    /// Immutable once built. The default reads large objects and does not spool results.
    /// </summary>
    public class FastReadOptions
    {
        private readonly bool readLobs;
        private readonly bool spoolResults;

        public bool ReadLobs
        {
            get { return readLobs; }
        }

        public bool SpoolResults
        {
            get { return spoolResults; }
        }

        public FastReadOptions()
        {
            readLobs = true;
            spoolResults = false;
        }

        /// <summary>
        /// The parameters come in the opposite order to the properties, spoolResults first, so new
        /// FastReadOptions(true, false) spools and skips large objects.
        /// </summary>
        public FastReadOptions(bool spoolResults, bool readLobs)
        {
            this.spoolResults = spoolResults;
            this.readLobs = readLobs;
        }
    }

    /// <summary>
    /// Modal Yes/No form. Load returns Yes and answers Enter as the AcceptButton; Discard returns
    /// No and answers Escape as the CancelButton. With the control box hidden, these two buttons
    /// are the visible way to close it.
    /// </summary>
    internal sealed class ConfirmDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private Button buttonDiscard;
        private Button buttonLoad;
        private Label labelTitle;
        private Label labelDescription;
        private PictureBox pictureBox1;

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose (disposing true), never
        /// from the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ConfirmDialog ) );
            this.buttonDiscard = new System.Windows.Forms.Button();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ( ( System.ComponentModel.ISupportInitialize )( this.pictureBox1 ) ).BeginInit();
            this.SuspendLayout();
            //
            // buttonDiscard
            //
            this.buttonDiscard.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources( this.buttonDiscard, "buttonDiscard" );
            this.buttonDiscard.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.buttonDiscard.Name = "buttonDiscard";
            this.buttonDiscard.UseVisualStyleBackColor = true;
            //
            // buttonLoad
            //
            this.buttonLoad.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources( this.buttonLoad, "buttonLoad" );
            this.buttonLoad.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.UseVisualStyleBackColor = true;
            //
            // labelTitle
            //
            resources.ApplyResources( this.labelTitle, "labelTitle" );
            this.labelTitle.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelTitle.Name = "labelTitle";
            //
            // labelDescription
            //
            resources.ApplyResources( this.labelDescription, "labelDescription" );
            this.labelDescription.Name = "labelDescription";
            //
            // pictureBox1
            //
            resources.ApplyResources( this.pictureBox1, "pictureBox1" );
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler( this.pictureBox1_Paint );
            //
            // ConfirmDialog
            //
            this.AcceptButton = this.buttonLoad;
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonDiscard;
            this.ControlBox = false;
            this.Controls.Add( this.pictureBox1 );
            this.Controls.Add( this.labelDescription );
            this.Controls.Add( this.labelTitle );
            this.Controls.Add( this.buttonLoad );
            this.Controls.Add( this.buttonDiscard );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ConfirmDialog";
            ( ( System.ComponentModel.ISupportInitialize )( this.pictureBox1 ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        public ConfirmDialog()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// The description text loaded from resources acts as a composite format string and left
        /// fills its {0} slot. A text with no placeholder shows unchanged; a placeholder above {0}
        /// throws FormatException. The form is disposed before returning, and DoEvents lets pending
        /// window messages run once it has closed.
        /// </summary>
        public static DialogResult ShowThisDialog(double left)
        {
            ConfirmDialog dialog = new ConfirmDialog();

            dialog.labelDescription.Text = string.Format(dialog.labelDescription.Text, left);
            DialogResult result = dialog.ShowDialog();
            dialog.Dispose();
            Application.DoEvents();

            return result;
        }

        /// <summary>
        /// Paints the system information icon at the top-left of the picture box on each repaint.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawIcon(SystemIcons.Information, 0, 0);
        }
    }

    /// <summary>
    /// A serializable component that owns its tables, relations and extended properties. Saving
    /// uses its own GetObjectData and deserialization constructor rather than default field
    /// serialization.
    /// </summary>
    [Serializable]
    public sealed class FastSet : Component, ISerializable, ICloneable, IListSource
    {
        /// <summary>
        /// Created with this set as its owner. The set subscribes to its CollectionChanged event so
        /// relations never point at tables that have left the set.
        /// </summary>
        private FastTableCollection tables;
        private FastRelationCollection relations = new FastRelationCollection();
        /// <summary>
        /// Replaced entirely when deserializing, so the hashtable holding the values can change
        /// over the object's life.
        /// </summary>
        private Hashtable extendedProperties = new Hashtable();

        public FastSet()
        {
            tables = new FastTableCollection(this);
            tables.CollectionChanged += new CollectionChangeEventHandler(tables_CollectionChanged);
        }

        /// <summary>
        /// Runs the default constructor first, then registers this set with the container, which
        /// will then dispose it together with its other components.
        /// </summary>
        public FastSet(IContainer parent)
            : this()
        {
            parent.Add(this);
        }

        /// <summary>
        /// All tables are added before any relation, because each relation finds its tables and
        /// columns by name. The extended property values are copied as references, so mutable
        /// values stay shared with the DataSet.
        /// </summary>
        public FastSet(DataSet dataset)
            : this()
        {
            foreach (DataTable ds in dataset.Tables)
            {
                tables.Add(new FastTable(ds));
            }

            foreach (DataRelation rel in dataset.Relations)
            {
                FastTable parentTable = tables[rel.ParentTable.TableName];
                FastTable childTable = tables[rel.ChildTable.TableName];

                FastColumn[] parentColumns = new FastColumn[rel.ParentColumns.Length];
                for (int i = 0; i < parentColumns.Length; i++)
                {
                    parentColumns[i] = parentTable.Columns[rel.ParentColumns[i].ColumnName];
                }

                FastColumn[] childColumns = new FastColumn[rel.ChildColumns.Length];
                for (int i = 0; i < childColumns.Length; i++)
                {
                    childColumns[i] = childTable.Columns[rel.ChildColumns[i].ColumnName];
                }

                relations.Add(new FastRelation(rel.RelationName, parentTable, parentColumns,
                        childTable, childColumns));
            }

            foreach (DictionaryEntry pair in dataset.ExtendedProperties)
            {
                extendedProperties[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Each table is locked in collection order, and its conversion steps are summed into one
        /// task. For example, tables needing 3 and 5 steps give a task of 8. That task is written
        /// to the caller's ref parameter before the started callback runs. Each table is converted
        /// and unlocked in turn. Relations are rebuilt afterwards by position, which works because
        /// the DataTables were added in the same order as the FastTables.
        /// </summary>
        public DataSet GetDataSet(IFastConversion conversion, ref IFastTask task, FastDataTaskStartedHandled started)
        {
            DataSet dataset = new DataSet();
            // With constraints not enforced, the relations added below are not checked against
            // rows that are already loaded.
            dataset.EnforceConstraints = false;

            ArrayList locked = new ArrayList();
            IDisposable onStarted = null;

            int totalSteps;
            try
            {
                totalSteps = 0;
                foreach (FastTable table in tables)
                {
                    // A table joins the locked list only after its lock is held, so the finally
                    // block releases exactly the locks taken.
                    Monitor.Enter(table);
                    locked.Add(table);
                    totalSteps += table.ConvertSteps();
                }

                FastTable.ConvertBackgroundTask tsk;
                task = tsk = new
                        FastTable.ConvertBackgroundTask(totalSteps);
                // Whatever the callback returns is disposed in the finally block, whether or not
                // conversion succeeds.
                if (started != null)
                    onStarted = started(this, task);

                foreach (FastTable ftable in tables)
                {
                    dataset.Tables.Add(ftable.GetDataTable(conversion, ref task, started));
                    // A table is released as soon as its own DataTable exists, while the later
                    // tables are still locked.
                    Monitor.Exit(ftable);
                    locked.Remove(ftable);
                }
            }
            finally
            {
                // On success this list is already empty. After an exception it holds the tables
                // whose locks are still held.
                foreach (object o in locked)
                {
                    Monitor.Exit(o);
                }
                if (onStarted != null) onStarted.Dispose();
            }

            foreach (FastRelation rel in relations)
            {
                // The DataTable at the same index as the FastTable in this set is the one
                // converted from it.
                DataTable parent = dataset.Tables[tables.IndexOf(rel.ParentTable)];
                DataTable child = dataset.Tables[tables.IndexOf(rel.ChildTable)];

                DataColumn[] parentColumns = new DataColumn[rel.ParentColumns.Length];
                // Columns are matched by position within their table, not by name.
                for (int i = 0; i < parentColumns.Length; i++)
                    parentColumns[i] = parent.Columns[rel.ParentTable.Columns.IndexOf(rel.ParentColumns[i])];

                DataColumn[] childColumns = new DataColumn[rel.ChildColumns.Length];
                for (int i = 0; i < childColumns.Length; i++)
                    childColumns[i] = child.Columns[rel.ChildTable.Columns.IndexOf(rel.ChildColumns[i])];

                dataset.Relations.Add(rel.Name, parentColumns, childColumns);
            }

            foreach (DictionaryEntry pair in ExtendedProperties)
            {
                dataset.ExtendedProperties[pair.Key] = pair.Value;
            }

            return dataset;
        }

        /// <summary>
        /// On an explicit Dispose, each table is disposed before the collection itself, and then
        /// both lists are emptied.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (FastTable t in tables)
                {
                    t.Dispose();
                }
                tables.Dispose();
                tables.Clear();
                relations.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the live hashtable, not a copy, so callers' changes go straight into the set.
        /// </summary>
        public Hashtable ExtendedProperties
        {
            get
            {
                return extendedProperties;
            }
        }

        public FastTableCollection Tables
        {
            get
            {
                return tables;
            }
        }

        public FastRelationCollection Relations
        {
            get
            {
                return relations;
            }
        }

        /// <summary>
        /// Each table's AcceptChanges runs in collection order. Relations and extended properties
        /// are left alone.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (FastTable t in tables)
            {
                t.AcceptChanges();
            }
        }

        public void RejectChanges()
        {
            foreach (FastTable table in tables)
            {
                table.RejectChanges();
            }
        }

        /// <summary>
        /// Only each table's own Clear runs. The tables, relations and extended properties stay in
        /// the set.
        /// </summary>
        public void Clear()
        {
            foreach (FastTable table in tables)
            {
                table.Clear();
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. BinaryFormatter calls GetObjectData below,
        /// so the file holds the entries that the deserialization constructor reads.
        /// </summary>
        public void Save(string filename)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                try
                {
                    bf.Serialize(stream, this);
                }
                finally
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// First tries the binary form, with a binder that rejects types outside an allowed list.
        /// On any failure it rewinds and reads the file as DataSet XML, then converts that. If the
        /// XML read also fails, that exception is the one the caller sees.
        /// </summary>
        public static FastSet Load(string filename)
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new FastDataBinder();
            using (FileStream stream = File.OpenRead(filename))
            {
                try
                {
                    return (FastSet)bf.Deserialize(stream);
                }
                catch
                {
                    // A failed deserialization can stop partway through the stream, so the XML
                    // read must start again from byte zero.
                    stream.Position = 0;
                    using (DataSet set = new DataSet())
                    {
                        set.ReadXml(stream);
                        return new FastSet(set);
                    }
                }
                finally
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Reads the entries in the layout that GetObjectData writes. Tables are added before
        /// relations because each saved relation names its tables and columns by index.
        /// </summary>
        public FastSet(SerializationInfo info, StreamingContext context)
            : this()
        {
            // Each table is an entry of its own: the elements of a saved FastTable[] are not yet
            // set when this constructor runs.
            for (int i = 0; i < info.GetInt32("tableCount"); i++)
            {
                tables.Add((FastTable)info.GetValue("table" + i, typeof(FastTable)));
            }

            // Each saved relation stores table positions and column positions; these are turned
            // back into live objects from the tables just added.
            foreach (RelationSerialize rel in (RelationSerialize[])info.GetValue("relations", typeof(RelationSerialize[])))
            {
                FastTable parent = tables[rel.parentTable];
                FastTable child = tables[rel.childTable];

                FastColumn[] parentColumns = new FastColumn[rel.parentColumns.Length];
                FastColumn[] childColumns = new FastColumn[rel.childColumns.Length];
                for (int i = 0; i < rel.parentColumns.Length; i++)
                {
                    parentColumns[i] = parent.Columns[rel.parentColumns[i]];
                }
                for (int i = 0; i < rel.childColumns.Length; i++)
                {
                    childColumns[i] = child.Columns[rel.childColumns[i]];
                }

                relations.Add(new FastRelation(rel.name, parent, parentColumns, child, childColumns));
            }

            // Overwrites the empty hashtable created by the chained default constructor.
            extendedProperties = (Hashtable)info.GetValue("extendedProperties", typeof(Hashtable));
        }

        /// <summary>
        /// Writes tableCount, then one entry per table keyed by index (two tables give table0 and
        /// table1), then the relations as index arrays, then the extended properties. Each key must
        /// match what the deserialization constructor reads.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("tableCount", tables.Count);
            for (int i = 0; i < tables.Count; i++)
            {
                info.AddValue("table" + i, tables[i]);
            }

            RelationSerialize[] rel = new RelationSerialize[relations.Count];
            for (int i = 0; i < relations.Count; i++)
            {
                FastRelation r = relations[i];

                // A column is stored as its position within its own table. Column objects
                // themselves are not saved inside the relation.
                int[] parentColumns = new int[r.ParentColumns.Length];
                for (int j = 0; j < r.ParentColumns.Length; j++)
                {
                    parentColumns[j] = r.ParentTable.Columns.IndexOf(r.ParentColumns[j]);
                }
                int[] childColumns = new int[r.ChildColumns.Length];
                for (int j = 0; j < r.ChildColumns.Length; j++)
                {
                    childColumns[j] = r.ChildTable.Columns.IndexOf(r.ChildColumns[j]);
                }

                RelationSerialize s = new RelationSerialize();
                s.parentTable = tables.IndexOf(r.ParentTable);
                s.parentColumns = parentColumns;
                s.childTable = tables.IndexOf(r.ChildTable);
                s.childColumns = childColumns;
                s.name = r.Name;

                rel[i] = s;
            }
            info.AddValue("relations", rel);

            info.AddValue("extendedProperties", extendedProperties);
        }

        /// <summary>
        /// Saved form of a relation: the name plus table and column positions, with no object
        /// references.
        /// </summary>
        [Serializable]
        private sealed class RelationSerialize
        {
            public string name;
            public int parentTable;
            public int[] parentColumns;
            public int childTable;
            public int[] childColumns;
        }

        /// <summary>
        /// Shared tail of Clone and Copy. It expects ret to already hold one copy of each table in
        /// the same order as this set. Each relation is then rebuilt against those copies by table
        /// and column position, and the extended property values are copied as references.
        /// </summary>
        private void CommonClone(FastSet ret)
        {
            foreach (DictionaryEntry pair in extendedProperties)
            {
                ret.extendedProperties[pair.Key] = pair.Value;
            }

            foreach (FastRelation rel in relations)
            {
                FastTable parentTable = ret.tables[tables.IndexOf(rel.ParentTable)];
                FastColumn[] parentColumns = new FastColumn[rel.ParentColumns.Length];

                FastTable childTable = ret.tables[tables.IndexOf(rel.ChildTable)];
                FastColumn[] childColumns = new FastColumn[rel.ChildColumns.Length];

                for (int i = 0; i < rel.ParentColumns.Length; i++)
                {
                    parentColumns[i] = parentTable.Columns[rel.ParentTable.Columns.IndexOf(rel.ParentColumns[i])];
                }
                for (int i = 0; i < rel.ChildColumns.Length; i++)
                {
                    childColumns[i] = childTable.Columns[rel.ChildTable.Columns.IndexOf(rel.ChildColumns[i])];
                }

                ret.relations.Add(
                    new FastRelation(rel.Name, parentTable, parentColumns, childTable, childColumns)
                );
            }
        }

        /// <summary>
        /// Clone and Copy differ only in calling each table's Clone or its Copy. The relation
        /// rebuilding is shared in CommonClone.
        /// </summary>
        public object Clone()
        {
            FastSet ret = new FastSet();
            foreach (FastTable t in tables)
            {
                ret.tables.Add(t.Clone());
            }

            CommonClone(ret);

            return ret;
        }

        public FastSet Copy()
        {
            FastSet ret = new FastSet();
            foreach (FastTable t in tables)
            {
                ret.tables.Add(t.Copy());
            }

            CommonClone(ret);

            return ret;
        }

        /// <summary>
        /// Add needs no work. Remove drops every relation that touches the removed table. Refresh
        /// drops every relation whose parent or child is no longer in the collection.
        /// </summary>
        private void tables_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    break;
                case CollectionChangeAction.Remove:
                    // The index only moves on when nothing is removed. For relations [A-B, B-C,
                    // C-D] with B removed, index 0 is removed twice, C-D shifts into slot 0 and is
                    // kept, and the loop ends.
                    for (int i = 0; i < relations.Count; )
                    {
                        FastRelation r = relations[i];
                        if (r.ParentTable == e.Element || r.ChildTable == e.Element)
                        {
                            relations.RemoveAt(i);
                            continue;
                        }

                        i++;
                    }

                    break;
                case CollectionChangeAction.Refresh:
                    for (int i = 0; i < relations.Count; )
                    {
                        FastRelation r = relations[i];
                        if (!tables.Contains(r.ParentTable) || !tables.Contains(r.ChildTable))
                        {
                            relations.RemoveAt(i);
                            continue;
                        }

                        i++;
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Binding receives a one-item list whose single item is a type descriptor. That item
        /// exposes one property per table, so binding tools see the tables as properties of one
        /// object.
        /// </summary>
        IList IListSource.GetList()
        {
            return new SourceList(tables);
        }

        bool IListSource.ContainsListCollection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Read-only property that stands for one table. It is named after the table, typed as
        /// IBindingList, and returns the table whatever component it is asked about.
        /// </summary>
        private sealed class TableProperty : PropertyDescriptor
        {
            private FastTable table;

            public TableProperty(FastTable table)
                : base(SanitizeName(table.TableName), null)
            {
                this.table = table;
            }

            /// <summary>
            /// An empty or null table name becomes "name", and each dot becomes an underscore, so
            /// "dbo.Orders" is exposed as "dbo_Orders".
            /// </summary>
            private static string SanitizeName(string name)
            {
                if (string.IsNullOrEmpty(name))
                {
                    return "name";
                }
                return name.Replace(".", "_");
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }

            public override void ResetValue(object component)
            {
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }

            public override void SetValue(object component, object value)
            {
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof(FastRow);
                }
            }

            public override Type PropertyType
            {
                get
                {
                    return typeof(IBindingList);
                }
            }

            public override object GetValue(object component)
            {
                return table;
            }
        }

        /// <summary>
        /// The one item of the bound list. Its properties are built anew from the table collection
        /// on each call, so they follow tables being added or removed.
        /// </summary>
        private sealed class SourceTypeDescriptor : ICustomTypeDescriptor
        {
            private FastTableCollection tables;

            public SourceTypeDescriptor(FastTableCollection tables)
            {
                this.tables = tables;
            }

            AttributeCollection ICustomTypeDescriptor.GetAttributes()
            {
                return new AttributeCollection(null);
            }

            string ICustomTypeDescriptor.GetClassName()
            {
                return null;
            }

            string ICustomTypeDescriptor.GetComponentName()
            {
                return null;
            }

            TypeConverter ICustomTypeDescriptor.GetConverter()
            {
                return null;
            }

            EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
            {
                return null;
            }

            PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
            {
                return null;
            }

            object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
            {
                return null;
            }

            EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
            {
                return new EventDescriptorCollection(null);
            }

            EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
            {
                return new EventDescriptorCollection(null);
            }

            object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
            {
                return this;
            }

            /// <summary>
            /// Finds the table whose sanitized name equals the first accessor's name and ignores
            /// any further accessors. Names that sanitize alike, such as "a.b" and "a_b", resolve
            /// to whichever comes first. The result is null when nothing matches, and the array
            /// must not be empty.
            /// </summary>
            public FastTable GetTable(PropertyDescriptor[] listAccessors)
            {
                PropertyDescriptor accessor = listAccessors[0];
                foreach (FastTable table in tables)
                {
                    TableProperty property = new TableProperty(table);
                    if (property.Name == accessor.Name)
                    {
                        return table;
                    }
                }
                return null;
            }

            public PropertyDescriptorCollection GetProperties()
            {
                return ((ICustomTypeDescriptor)this).GetProperties(null);
            }

            PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
            {
                PropertyDescriptor[] properties = new PropertyDescriptor[tables.Count];
                for (int i = 0; i < tables.Count; i++)
                {
                    properties[i] = new TableProperty(tables[i]);
                }
                return new PropertyDescriptorCollection(properties);
            }
        }

        /// <summary>
        /// List with exactly one element, the type descriptor. ITypedList lets binding ask for the
        /// properties of that list or of a table reached through it.
        /// </summary>
        private sealed class SourceList : CollectionBase, ITypedList
        {
            private SourceTypeDescriptor desc;

            public SourceList(FastTableCollection list)
            {
                List.Add(desc = new SourceTypeDescriptor(list));
            }

            /// <summary>
            /// Gives a table's own name (unsanitized) when the first accessor is one of the table
            /// properties. Otherwise the result is null.
            /// </summary>
            string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
            {
                if (listAccessors != null && listAccessors.Length > 0)
                {
                    TableProperty property = listAccessors[0] as TableProperty;
                    if (property != null)
                    {
                        return ((FastTable)property.GetValue(this)).TableName;
                    }
                }
                return null;
            }

            /// <summary>
            /// Without accessors, the properties are the tables themselves. With accessors, the
            /// first one picks a table, and that table's own ITypedList supplies the column
            /// properties. An unknown name gives an empty collection instead of throwing.
            /// </summary>
            PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                if (listAccessors == null || listAccessors.Length == 0)
                {
                    return desc.GetProperties();
                }

                ITypedList table = desc.GetTable(listAccessors);
                if (table == null)
                {
                    return new PropertyDescriptorCollection(null);
                }
                return table.GetItemProperties(null);
            }
        }
    }

    /// <summary>
    /// Lets a saved set or table bring back only the types such a file holds: the FastData
    /// classes, column values (primitives, string, decimal, DateTime, TimeSpan, Guid, byte[] and
    /// other arrays of these, the script messages' icons), DBNull and the columns' types (both written as a
    /// UnitySerializationHolder) and the collections that hold them.
    /// </summary>
    internal sealed class FastDataBinder : SerializationBinder
    {
        /// <summary>
        /// The type is resolved by name without throwing. A type that cannot be resolved, or is not
        /// allowed, raises SerializationException with the type name, which sends Load to its XML
        /// fallback.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !IsAllowed(type))
                throw new SerializationException(typeName);
            return type;
        }

        /// <summary>
        /// An array is judged by its element type, recursively, so int[][] comes down to int. Any
        /// enum passes whatever its namespace. A generic type passes only when all its type
        /// arguments do and its own namespace is allowed: List&lt;FastTable&gt; passes, while a
        /// dictionary with a System.Windows.Forms argument fails.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(DBNull)
                || type == typeof(System.Drawing.Bitmap) || type.FullName == "System.UnitySerializationHolder")
                return true;
            if (type.IsGenericType)
            {
                foreach (Type arg in type.GetGenericArguments())
                    if (!IsAllowed(arg))
                        return false;
            }
            // A type with no namespace is compared as an empty string, which matches none of the
            // allowed namespaces.
            string ns = type.Namespace ?? "";
            return ns == "Quest.FastData" || ns == "System.Collections" || ns == "System.Collections.Generic";
        }
    }

    /// <summary>
    /// Describes one row change. The shorter constructors leave OldRow, or both row arrays, null,
    /// so handlers must check them before use.
    /// </summary>
    public sealed class FastRowChangedArgs
    {
        public readonly RowOperation Operation;
        public readonly object[] NewRow;
        public readonly object[] OldRow;

        public FastRowChangedArgs(RowOperation operation, object[] newRow, object[] oldRow)
        {
            Operation = operation;
            NewRow = newRow;
            OldRow = oldRow;
        }

        public FastRowChangedArgs(RowOperation operation, object[] newRow)
        {
            Operation = operation;
            NewRow = newRow;
        }

        public FastRowChangedArgs(RowOperation operation)
        {
            Operation = operation;
        }

        public enum RowOperation
        {
            RowAddAccepted, RowAdd, RowRemoved, RowUpdated, RowMoved,
            Reset
        }
    }
}
