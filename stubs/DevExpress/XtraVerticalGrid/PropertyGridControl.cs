// Stand-in for DevExpress: shows and edits the properties of the selected object through a WinForms
// PropertyGrid (which reaches the grid's services), and keeps the rows RetrieveFields makes.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public class PropertyGridControl : VGridControl
    {
        /// <summary>
        /// Editing goes through an embedded WinForms PropertyGrid, unlike DevExpress, whose control
        /// draws and edits its own rows; the rows kept here only track that grid's items, matched
        /// by caption.
        /// </summary>
        readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
        object selectedObject;
        IServiceProvider serviceProvider;

        public PropertyGridControl()
        {
            Controls.Add(grid);
            grid.SelectedGridItemChanged += (s, e) => FocusRowOf(e.NewSelection);
        }

        public AttributeCollection BrowsableAttributes { get; set; } = new AttributeCollection(BrowsableAttribute.Yes);
        public bool AutoGenerateRows { get; set; }

        public IServiceProvider ServiceProvider
        {
            get => serviceProvider;
            set { serviceProvider = value; grid.Site = value == null ? null : new ServiceSite(this, value); }
        }

        public object SelectedObject
        {
            get => selectedObject;
            set
            {
                selectedObject = value;
                grid.SelectedObject = value;
                if (AutoGenerateRows) RetrieveFields();
            }
        }

        /// <summary>Makes a row for each browsable property of the selected object.</summary>
        public virtual void RetrieveFields()
        {
            BeginUpdate();
            try
            {
                Rows.Clear();
                if (selectedObject == null) return;
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(selectedObject, BrowsableAttributes.Cast<Attribute>().ToArray()))
                    Rows.Add(new EditorRow(pd.Name) { Properties = { Caption = pd.DisplayName } });
                RefreshVisibleRowsList();
            }
            finally { EndUpdate(); }
        }

        /// <summary>The property a row's field path names on the selected object; obj receives the object that owns it.</summary>
        public PropertyDescriptor GetPropertyDescriptor(BaseRow row, ref object obj)
        {
            obj = selectedObject;
            PropertyDescriptor pd = null;
            foreach (var part in (row?.Properties.FieldName ?? "").Split('.'))
            {
                if (obj == null) return null;
                if (pd != null) obj = pd.GetValue(obj);
                if (obj == null) return null;
                pd = TypeDescriptor.GetProperties(obj).Find(part, false);
                if (pd == null) return null;
            }
            return pd;
        }

        public override void Refresh()
        {
            grid.Refresh();
            base.Refresh();
        }

        protected override void OnFocusedRowChanged()
        {
            base.OnFocusedRowChanged();
            var caption = FocusedRow?.Properties.Caption;
            var item = GridItems(grid.SelectedGridItem).FirstOrDefault(i => i.Label == caption);
            if (item != null && item != grid.SelectedGridItem) item.Select();
        }

        void FocusRowOf(GridItem item)
        {
            var row = AllRows(Rows).FirstOrDefault(r => r.Properties.Caption == item?.Label);
            if (row != null) FocusedRow = row;
        }

        static System.Collections.Generic.IEnumerable<GridItem> GridItems(GridItem any)
        {
            var root = any;
            while (root?.Parent != null) root = root.Parent;
            return root == null ? Enumerable.Empty<GridItem>() : Descendants(root);
        }

        static System.Collections.Generic.IEnumerable<GridItem> Descendants(GridItem item)
        {
            foreach (GridItem c in item.GridItems)
            {
                yield return c;
                foreach (var d in Descendants(c)) yield return d;
            }
        }

        sealed class ServiceSite : ISite
        {
            readonly IServiceProvider services;
            public ServiceSite(IComponent component, IServiceProvider services) { Component = component; this.services = services; }
            public IComponent Component { get; }
            public IContainer Container => null;
            public bool DesignMode => false;
            public string Name { get; set; }
            public object GetService(Type serviceType) => services.GetService(serviceType);
        }
    }
}
