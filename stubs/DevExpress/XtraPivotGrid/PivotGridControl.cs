// Stand-in for DevExpress: the pivot grid control. It keeps the data source, fields (by area),
// groups, format conditions and options, saves and restores the field layout, and draws the areas
// with their fields' captions, then the first row field's values with the data fields' summaries.
// The pivot engine itself (column fields, totals, the cell grid) is not rebuilt: the cell counts
// are the distinct values of the row and column fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPivotGrid
{
    public class PivotGridControl : Control, ISupportInitialize, IPrintable
    {
        Form customizationForm;

        public PivotGridControl()
        {
            Fields = new PivotGridFieldCollection(this);
            FormatConditions = new PivotGridFormatConditionCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;
        }

        public object DataSource { get; set; }
        public string DataMember { get; set; } = "";
        public PivotGridFieldCollection Fields { get; }
        public PivotGridGroupCollection Groups { get; } = new PivotGridGroupCollection();
        public PivotGridFormatConditionCollection FormatConditions { get; }
        public PivotGridOptionsCustomization OptionsCustomization { get; } = new PivotGridOptionsCustomization();
        public PivotGridOptionsChartDataSource OptionsChartDataSource { get; } = new PivotGridOptionsChartDataSource();
        public PivotGridCells Cells => new PivotGridCells(this);
        public Form CustomizationForm => customizationForm;
        public string PrefilterCriteria { get; set; } = "";

        /// <summary>
        /// Of these events, this stub raises only CellDoubleClick, FieldAreaChanging,
        /// FieldAreaChanged, ShowingCustomizationForm, HideCustomizationForm, PopupMenuShowing and
        /// MenuItemClick. CellClick and the filter, width, collapse, expand and prefilter events
        /// never fire, while DevExpress raises them on those actions.
        /// </summary>
        public event PivotCellEventHandler CellDoubleClick;
        public event PivotCellEventHandler CellClick;
        public event PivotFieldEventHandler FieldAreaChanged;
        public event PivotAreaChangingEventHandler FieldAreaChanging;
        public event PivotFieldEventHandler FieldFilterChanged;
        public event PivotFieldEventHandler FieldWidthChanged;
        public event PivotFieldValueEventHandler FieldValueCollapsed;
        public event PivotFieldValueEventHandler FieldValueExpanded;
        public event EventHandler HideCustomizationForm;
        public event CustomizationFormShowingEventHandler ShowingCustomizationForm;
        public event PivotGridMenuItemClickEventHandler MenuItemClick;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler PrefilterCriteriaChanged;

        /// <summary>
        /// BeginInit and BeginUpdate do nothing here, and EndInit, EndUpdate and RefreshData only
        /// repaint. DevExpress holds back relayout between BeginUpdate and EndUpdate, and its
        /// RefreshData reloads the data source.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { Invalidate(); }
        public void BeginUpdate() { }
        public void EndUpdate() { Invalidate(); }
        public void RefreshData() { Invalidate(); }

        internal IList Rows => DataSource == null ? null : ListBindingHelper.GetList(DataSource, DataMember ?? "") as IList;

        /// <summary>The distinct values of a field over the data source's rows, sorted.</summary>
        internal List<object> Values(PivotGridField field)
        {
            IList rows = Rows;
            if (rows == null || field == null) return new List<object>();
            PropertyDescriptor p = ListBindingHelper.GetListItemProperties(rows).Find(field.FieldName, true);
            if (p == null) return new List<object>();
            return rows.Cast<object>().Select(r => p.GetValue(r)).Distinct().OrderBy(v => v as IComparable != null ? v : Convert.ToString(v)).ToList();
        }

        public object GetFieldValue(PivotGridField field, int lastLevelIndex)
        {
            var values = Values(field);
            return lastLevelIndex >= 0 && lastLevelIndex < values.Count ? values[lastLevelIndex] : null;
        }

        public IEnumerable<PivotGridField> GetFieldsByArea(PivotArea area) => Fields.Where(f => f.Visible && f.Area == area).OrderBy(f => f.AreaIndex);

        /// <summary>Moves a field to an area, asking FieldAreaChanging first.</summary>
        public void SetFieldArea(PivotGridField field, PivotArea area, int areaIndex)
        {
            var e = new PivotAreaChangingEventArgs(field, area, areaIndex);
            FieldAreaChanging?.Invoke(this, e);
            if (!e.Allow) return;
            field.Area = area; field.AreaIndex = areaIndex;
            FieldAreaChanged?.Invoke(this, new PivotFieldEventArgs(field));
            Invalidate();
        }

        /// <summary>
        /// A fixed band of 72 pixels at the top counts as the headers and the rest of the client
        /// area as cells, whereas DevExpress hit-tests its actual layout.
        /// </summary>
        public PivotGridHitInfo CalcHitInfo(Point pt) => new PivotGridHitInfo(pt.Y < 24 * 3 ? PivotGridHitTest.HeadersArea : ClientRectangle.Contains(pt) ? PivotGridHitTest.Cell : PivotGridHitTest.None);

        #region customization
        /// <summary>Shows the field list: each field with the area it stands in.</summary>
        public void FieldsCustomization()
        {
            // A plain list of captions and areas stands in for the DevExpress customization form,
            // which lets fields be dragged between areas.
            if (customizationForm != null) { customizationForm.Activate(); return; }
            var list = new ListBox { Dock = DockStyle.Fill };
            foreach (PivotGridField f in Fields) list.Items.Add(f.Caption + " (" + f.Area + ")");
            var form = new Form { Text = Localization.PivotGridLocalizer.GetString(Localization.PivotGridStringId.FieldListCaption), Size = new Size(220, 280), FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false };
            form.Controls.Add(list);
            var e = new CustomizationFormShowingEventArgs(form, this);
            ShowingCustomizationForm?.Invoke(this, e);
            if (e.Cancel) { form.Dispose(); return; }
            customizationForm = form;
            form.FormClosed += (s, a) => { customizationForm = null; HideCustomizationForm?.Invoke(this, EventArgs.Empty); };
            if (!e.Handled) form.Show(FindForm());
        }
        public void DestroyCustomization() { customizationForm?.Close(); }
        #endregion

        #region layout
        public void SaveLayoutToStream(Stream stream) => SaveLayoutToStream(stream, OptionsLayoutBase.FullLayout);
        /// <summary>
        /// The options argument is ignored and every field is written as this stub's own XML, while
        /// DevExpress saves only what the options select.
        /// </summary>
        public void SaveLayoutToStream(Stream stream, OptionsLayoutBase options)
        {
            var root = new XElement("PivotGrid");
            foreach (PivotGridField f in Fields)
                root.Add(new XElement("Field", new XAttribute("Name", f.Name ?? ""), new XAttribute("FieldName", f.FieldName), new XAttribute("Caption", f.Caption ?? ""),
                    new XAttribute("Area", f.Area), new XAttribute("AreaIndex", f.AreaIndex), new XAttribute("Visible", f.Visible), new XAttribute("Width", f.Width),
                    new XAttribute("SummaryType", f.SummaryType), new XAttribute("GroupInterval", f.GroupInterval), new XAttribute("CellFormat", f.CellFormat.FormatString ?? "")));
            root.Save(stream);
        }
        public void RestoreLayoutFromStream(Stream stream) => RestoreLayoutFromStream(stream, OptionsLayoutBase.FullLayout);
        /// <summary>
        /// Here too the options argument is ignored, unlike in DevExpress.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options)
        {
            XElement root;
            try { root = XElement.Load(stream); } catch (System.Xml.XmlException) { return; }
            foreach (XElement e in root.Elements("Field"))
            {
                string name = (string)e.Attribute("Name");
                PivotGridField f = Fields.FirstOrDefault(x => !string.IsNullOrEmpty(name) && x.Name == name) ?? Fields.FirstOrDefault(x => x.FieldName == (string)e.Attribute("FieldName"));
                if (f == null) { f = new PivotGridField((string)e.Attribute("FieldName"), PivotArea.FilterArea) { Name = name }; Fields.Add(f); }
                f.Caption = (string)e.Attribute("Caption");
                f.Area = (PivotArea)Enum.Parse(typeof(PivotArea), (string)e.Attribute("Area"));
                f.AreaIndex = (int)e.Attribute("AreaIndex");
                f.Visible = (bool)e.Attribute("Visible");
                f.Width = (int)e.Attribute("Width");
                f.SummaryType = (DevExpress.Data.PivotGrid.PivotSummaryType)Enum.Parse(typeof(DevExpress.Data.PivotGrid.PivotSummaryType), (string)e.Attribute("SummaryType"));
                f.GroupInterval = (PivotGroupInterval)Enum.Parse(typeof(PivotGroupInterval), (string)e.Attribute("GroupInterval"));
                f.CellFormat.FormatString = (string)e.Attribute("CellFormat");
            }
            Invalidate();
        }
        #endregion

        #region drawing, mouse and printing
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = 2;
            foreach (PivotArea area in new[] { PivotArea.FilterArea, PivotArea.ColumnArea, PivotArea.RowArea, PivotArea.DataArea })
            {
                string fields = string.Join(", ", GetFieldsByArea(area).Select(f => f.Caption.Length > 0 ? f.Caption : f.FieldName));
                e.Graphics.DrawString(area + ": " + fields, Font, Brushes.Black, 4, y);
                y += Font.Height + 6;
            }
            // Below the areas: each value of the first row field with the summaries of the data fields over its rows.
            PivotGridField row = GetFieldsByArea(PivotArea.RowArea).FirstOrDefault();
            var data = GetFieldsByArea(PivotArea.DataArea).ToList();
            IList rows = Rows;
            if (row == null || data.Count == 0 || rows == null) return;
            PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(rows);
            void Line(IEnumerable<string> cells) { int x = 4; foreach (string c in cells) { e.Graphics.DrawString(c, Font, Brushes.Black, x, y); x += 140; } y += Font.Height + 4; }
            Line(new[] { row.Caption.Length > 0 ? row.Caption : row.FieldName }.Concat(data.Select(f => f.Caption.Length > 0 ? f.Caption : f.FieldName)));
            foreach (object value in Values(row))
            {
                var group = rows.Cast<object>().Where(r => Equals(props.Find(row.FieldName, true)?.GetValue(r), value)).ToList();
                Line(new[] { Convert.ToString(value) }.Concat(data.Select(f => Summary(f, group.Select(r => props.Find(f.FieldName, true)?.GetValue(r)).Where(v => v != null && !(v is DBNull)).ToList()))));
            }
        }

        static string Summary(PivotGridField field, List<object> values)
        {
            if (field.SummaryType == DevExpress.Data.PivotGrid.PivotSummaryType.Count) return values.Count.ToString();
            var numbers = values.Select(v => { try { return Convert.ToDecimal(v); } catch (Exception) { return 0m; } }).ToList();
            // StdDev, StdDevp, Var, Varp and Custom fall through to Sum, and values that do not
            // convert count as 0, whereas DevExpress computes each summary type.
            decimal result = numbers.Count == 0 ? 0m : field.SummaryType == DevExpress.Data.PivotGrid.PivotSummaryType.Min ? numbers.Min() : field.SummaryType == DevExpress.Data.PivotGrid.PivotSummaryType.Max ? numbers.Max()
                : field.SummaryType == DevExpress.Data.PivotGrid.PivotSummaryType.Average ? numbers.Average() : numbers.Sum();
            return result.ToString(string.IsNullOrEmpty(field.CellFormat.FormatString) ? PivotGridFieldBase.DefaultDecimalFormat.FormatString : field.CellFormat.FormatString);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Its own menu comes up over the cells; on the headers the control's owner shows its menu.
            if (e.Button != MouseButtons.Right || CalcHitInfo(e.Location).HitTest != PivotGridHitTest.Cell) return;
            var menu = new Utils.Menu.DXPopupMenu();
            var args = new PopupMenuShowingEventArgs(menu, CalcHitInfo(e.Location));
            PopupMenuShowing?.Invoke(this, args);
            if (!args.Allow || menu.Items.Count == 0) return;
            foreach (Utils.Menu.DXMenuItem item in menu.Items) item.Click += (s, a) => MenuItemClick?.Invoke(this, new PivotGridMenuItemClickEventArgs((Utils.Menu.DXMenuItem)s, menu));
            menu.ShowPopup(this, e.Location);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            PivotGridField col = GetFieldsByArea(PivotArea.ColumnArea).FirstOrDefault(), row = GetFieldsByArea(PivotArea.RowArea).FirstOrDefault(), data = GetFieldsByArea(PivotArea.DataArea).FirstOrDefault();
            // Wherever the double-click lands, the event gets the first column, row and data
            // fields, indexes 0 and a null value, while DevExpress reports the cell under the
            // pointer.
            CellDoubleClick?.Invoke(this, new PivotCellEventArgs(this, col, row, data, 0, 0, null));
        }

        PrintingSystem Document()
        {
            // The printed or exported document holds only one line per area with its field
            // captions, not the pivot table that DevExpress prints and exports.
            var ps = new PrintingSystem();
            var g = new BrickGraphics(ps.Document);
            foreach (PivotArea area in new[] { PivotArea.ColumnArea, PivotArea.RowArea, PivotArea.DataArea })
                g.DrawRow(new[] { area.ToString() }.Concat(GetFieldsByArea(area).Select(f => f.Caption)).ToArray());
            return ps;
        }

        public void ShowPrintPreview() => Document().PreviewFormEx.Show();
        public void Print() => Document().PrintDlg();
        public void ExportToXls(string fileName) => Document().ExportToXls(fileName);
        public void ExportToHtml(string fileName) => Document().ExportToHtml(fileName);
        #endregion
    }

    public class PivotGridCells
    {
        internal PivotGridCells(PivotGridControl grid)
        {
            int Count(PivotArea a) => grid.GetFieldsByArea(a).Aggregate(1, (n, f) => n * Math.Max(1, grid.Values(f).Count));
            RowCount = Count(PivotArea.RowArea);
            ColumnCount = Count(PivotArea.ColumnArea) * Math.Max(1, grid.GetFieldsByArea(PivotArea.DataArea).Count());
        }
        public int RowCount { get; }
        public int ColumnCount { get; }
    }

    public class PivotGridHitInfo
    {
        public PivotGridHitInfo(PivotGridHitTest hitTest) { HitTest = hitTest; }
        public PivotGridHitTest HitTest { get; }
    }

    public class PivotGridOptionsCustomization
    {
        public AllowHideFieldsType AllowHideFields { get; set; } = AllowHideFieldsType.WhenCustomizationFormVisible;
        public bool AllowDrag { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public class PivotGridOptionsChartDataSource
    {
        public bool ProvideDataByColumns { get; set; } = true;
        public bool ProvideColumnTotals { get; set; }
        public bool ProvideColumnGrandTotals { get; set; }
        public bool ProvideRowTotals { get; set; }
        public bool ProvideRowGrandTotals { get; set; }
        public bool SelectionOnly { get; set; } = true;
    }
}
