/*
 * Wraps one pivot-grid style format condition as localized, editable properties and keeps its own
 * copies of appearance and condition settings until ApplyChanges writes them back. One constructor
 * loads an existing condition. The other creates a new condition for a grid and selects the grid's
 * first field. SetField resolves the chosen pivot field to a column of the grid's DataTable, and
 * that column's data type drives the rest. PropertyFilter shows only the value properties that fit
 * the type and condition. ConvertFrom and ConvertTo move values between the condition and the
 * editable decimal, string or DateTime form.
 */
using System;
using System.Text;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraEditors;
using System.Data; 
using System.Drawing;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.PivotGrid
{
    internal sealed class PivotFieldFormatProperties : GlobalizedObject
    {
        #region Fields
        
        /// <summary>
        /// Grid that owns the condition; its DataSource is read as the DataTable that supplies
        /// columns, and ApplyChanges adds new conditions to its FormatConditions.
        /// </summary>
        private PivotGridControl grid;
        private DataTable table;
        private PivotGridFieldBase field;
        /// <summary>
        /// Condition being edited; nothing is written to it until ApplyChanges.
        /// </summary>
        private PivotGridStyleFormatCondition format;
        /// <summary>
        /// Column of table matching the selected field, set by SetField; its DataType decides which
        /// value properties show and how values convert.
        /// </summary>
        private DataColumn column;
        private IConnection connection;
        /// <summary>
        /// Condition values held as decimal, string or DateTime depending on the column type; the
        /// String, Decimal and Date properties of one slot all read and write this same field.
        /// </summary>
        private object value1;
        private object value2;
        private PivotFieldConditionEnum condition;
        private bool applyCells;
        private bool applySubTotals;
        private bool applyGrandTotals;
        private System.Drawing.Color backColor;
        private System.Drawing.Color backColor2;
        private System.Drawing.Color borderColor;
        private System.Drawing.Font font;
        private System.Drawing.Color foreColor;
        private System.Drawing.Drawing2D.LinearGradientMode gradientMode;
        private System.Drawing.Image image;
        /// <summary>
        /// Appearance flags; the color, image, font and gradient setters switch the matching Use
        /// flag on but never off.
        /// </summary>
        private DevExpress.Utils.AppearanceOptionsEx options;
        private DevExpress.Utils.TextOptions textOptions;

        #endregion

        #region Public properties

        /// <summary>
        /// Lists one entry per column of table, built from the encoded column name and caption in
        /// the same form the Field getter produces, so the editor named on Field offers entries
        /// shaped like the current selection.
        /// </summary>
        [Browsable(false)]
        public TrlCollection AvailableFields
        {
           get
           {
                TrlCollection list = new TrlCollection();
                foreach (DataColumn column in table.Columns) {
                      list.Add(new BaseTrl("ftp://dummy/" + TrlParser.Encode(column.ColumnName) + "/" + TrlParser.Encode(column.Caption)));
                }

                return list;
            }
        }

        [Browsable(false)]
        public PivotGridStyleFormatCondition FormatCondition
        {
            get
            {
                return format;
            }
        }

        [GlobalizedCategory("Appearance")]
        [GlobalizedName("Back Color")]
        public System.Drawing.Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
                // An empty color leaves UseBackColor as it was; only a real color turns it on.
                if (!backColor.IsEmpty)
                {
                    options.UseBackColor = true;
                }
            }
        }

        [GlobalizedName("Back Color 2")]
        [GlobalizedCategory("Appearance")]
        public System.Drawing.Color BackColor2
        {
            get
            {
                return backColor2;
            }
            set
            {
                backColor2 = value;
                if (!backColor2.IsEmpty)
                {
                    options.UseBackColor = true;
                }
            }
        }
        [GlobalizedName("Border Color")]
        [GlobalizedCategory("Appearance")]
        public System.Drawing.Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                if (!borderColor.IsEmpty)
                {
                    options.UseBorderColor = true;
                }
            }
        }

        [GlobalizedName("Foreground color")]
        [GlobalizedCategory("Appearance")]
        public System.Drawing.Color ForeColor
        {
            get
            {
                return foreColor;
            }
            set
            {
                foreColor = value;
                if (!foreColor.IsEmpty)
                {
                    options.UseForeColor = true;
                }
            }
        }

        [GlobalizedName("Font")]
        [GlobalizedCategory("Appearance")]
        public System.Drawing.Font Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
                // Unlike the color setters, this turns UseFont on even when the new font is null.
                options.UseFont = true;
            }
        }

        [GlobalizedName("Gradient Mode")]
        [GlobalizedCategory("Appearance")]
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode
        {
            get
            {
                return gradientMode;
            }
            set
            {
                // UseBackColor is turned on only when the mode actually changes, so reassigning
                // the current mode leaves the flags alone.
                if (gradientMode != value)
                {
                    gradientMode = value;
                    options.UseBackColor = true;
                }
            }
        }

        [GlobalizedName("Background Image")]
        [GlobalizedCategory("Appearance")]
        public System.Drawing.Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                if (image != null)
                {
                    options.UseImage = true;
                }
            }
        }

        [GlobalizedName("Options")]
        [GlobalizedCategory("Appearance")]
        public DevExpress.Utils.AppearanceOptionsEx Options
        {
            get
            {
                return options;
            }
        }

        [GlobalizedName("Text Options")]
        [GlobalizedCategory("Appearance")]
        public DevExpress.Utils.TextOptions TextOptions
        {
            get
            {
                return textOptions;
            }
            set
            {
                textOptions = value;
            }
        }

        [PropertyChange(true)]
        [PropertyOrder(1)]
        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Field")]
        [Editor(typeof(TrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TrlEditorAttribute("AvailableFields", TrlDisplayType.Normal)]
        public ITrl Field
        {
            get
            {
                // Requires column to be set, which happens only after SetField has found a table
                // column.
                return new BaseTrl("ftp://dummy/" + TrlParser.Encode(column.ColumnName) + "/" + TrlParser.Encode(column.Caption));
            }
            set
            {
                // Selects each grid field whose FieldName equals the parser Type of the chosen
                // entry; if several match, the last one wins, and if none match, the current field
                // stays.
                foreach (PivotGridField f in grid.Fields)
                {
                    if (f.FieldName == value.Parser.Type)
                    {
                        SetField(f);
                    }
                }
            }
        }

        /// <summary>
        /// Changing the condition changes whether PropertyFilter shows the ValueOther properties.
        /// </summary>
        [PropertyChange(true)]
        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Condition")]
        [PropertyOrder(2)]
        public PivotFieldConditionEnum Condition
        {
            get
            {
                return condition;
            }
            set
            {
                condition = value;
            }
        }

        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Value")]
        [PropertyOrder(3)]
        public string StringValue
        {
            get
            {
                // Returns null when value1 holds a non-string, e.g. a decimal for a numeric
                // column.
                return value1 as string;
            }
            set
            {
                value1 = value;
            }
        }

        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Other Value")]
        [PropertyOrder(4)]
        public string StringValueOther
        {
            get
            {
                return value2 as string;
            }
            set
            {
                value2 = value;
            }
        }

        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Value")]
        [PropertyOrder(3)]
        public decimal DecimalValue
        {
            get
            {
                // Falls back to 0 when value1 holds another type, so the getter never throws on a
                // mismatched slot.
                if (value1 is decimal)
                {
                    return (decimal)value1;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                value1 = value;
            }
        }


        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Other Value")]
        [PropertyOrder(4)]
        public decimal DecimalValueOther
        {
            get
            {
                if (value2 is decimal)
                {
                    return (decimal)value2;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                value2 = value;
            }
        }

        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Value")]
        [PropertyOrder(3)]
        public System.DateTime DateValue
        {
            get
            {
                if (value1 is System.DateTime)
                {
                    return (System.DateTime)value1;
                }
                else
                {
                    // A non-DateTime slot reads as the current time rather than a stored date.
                    return System.DateTime.Now;
                }
            }
            set
            {
                value1 = value;
            }
        }


        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Other Value")]
        [PropertyOrder(4)]
        public System.DateTime DateValueOther
        {
            get
            {
                if (value2 is System.DateTime)
                {
                    return (System.DateTime)value2;
                }
                else
                {
                    return System.DateTime.Now;
                }
            }
            set
            {
                value2 = value;
            }
        }

        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Apply to cells")]
        [PropertyOrder(5)]
        public bool ApplyCells
        {
            get
            {
                return applyCells;
            }
            set
            {
                applyCells = value;
            }
        }

        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Apply to subtotals")]
        [PropertyOrder(6)]
        public bool ApplySubTotals
        {
            get
            {
                return applySubTotals;
            }
            set
            {
                applySubTotals = value;
            }
        }

        [GlobalizedCategory(" Condition")]
        [GlobalizedName("Apply to grand total")]
        [PropertyOrder(7)]
        public bool ApplyGrandTotals
        {
            get
            {
                return applyGrandTotals;
            }
            set
            {
                applyGrandTotals = value;
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Decides for each property whether the property grid shows it. The three Value properties
        /// share the name Value and order 3, and the Other ones share order 4, so only the one
        /// matching column.DataType is let through. E.g. for an int column with Condition Greater,
        /// only DecimalValue remains, provided Connection.IsNumericType accepts int; every
        /// ValueOther property is hidden.
        /// </summary>
        protected override bool PropertyFilter(PropertyDescriptor oProp)
        {
            // Second values are used only by the two range conditions.
            if ((condition != PivotFieldConditionEnum.Between && condition != PivotFieldConditionEnum.NotBetween) && oProp.Name.EndsWith("ValueOther"))
            {
                return false;
            }

            if (oProp.Name == "DateValue" || oProp.Name == "DateValueOther")
            {
                if (column.DataType == typeof(DateTime))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (oProp.Name == "StringValue" || oProp.Name == "StringValueOther")
            {
                if (column.DataType == typeof(string))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            } 
            else if (oProp.Name == "DecimalValue" || oProp.Name == "DecimalValueOther")
            {
                if (Connection.IsNumericType(column.DataType, connection))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
      
            // Appearance, field, condition and apply flags are always shown.
            return true;
        }

        /// <summary>
        /// Creates a new, not yet attached condition for control. The chained constructor runs
        /// first with a fresh condition, then grid and table are set here before SetField, since
        /// SetField looks the column up in table.
        /// </summary>
        public PivotFieldFormatProperties(PivotGridControl control, IConnection connection)
            : this(new PivotGridStyleFormatCondition(), connection)
        {
            grid = control;
            table = grid.DataSource as DataTable;
            
            if (grid.Fields.Count > 0)
            {
                // Defaults to the grid's first field; with no fields, field and column stay unset.
                SetField(grid.Fields[0]);
            }

            // Replaces whatever condition the fresh format reported.
            this.condition = PivotFieldConditionEnum.Less;
        }

        /// <summary>
        /// Loads an existing condition, copying its appearance, values and flags into this object's
        /// fields.
        /// </summary>
        public PivotFieldFormatProperties(PivotGridStyleFormatCondition format, IConnection connection)
        {
            
            this.connection = connection;
            grid = format.PivotGrid;
            
            if (grid != null)
            {
                table = grid.DataSource as DataTable;
            }

            this.format = format;

            // SetField needs table, which is set above only when format belongs to a grid.
            if (format.Field != null)
            {
                 SetField(format.Field);
            }

            backColor = format.Appearance.BackColor;
            backColor2 = format.Appearance.BackColor2;
            borderColor = format.Appearance.BorderColor;
            font = format.Appearance.Font;
            foreColor = format.Appearance.ForeColor;
            gradientMode = format.Appearance.GradientMode;
            image = format.Appearance.Image;
            options = format.Appearance.Options;
            textOptions = format.Appearance.TextOptions;
           
            // Values are converted only when a column is known, because conversion depends on its
            // data type; otherwise both slots stay null.
            if (column != null)
            {
                this.value1 = ConvertFrom(format.Value1);
                this.value2 = ConvertFrom(format.Value2);
            }

            // Cast between the two condition enums by number, so their members must keep matching
            // values; ApplyChanges casts back the same way.
            this.condition = (PivotFieldConditionEnum)format.Condition;
            this.applySubTotals = format.ApplyToCustomTotalCell;
            this.applyGrandTotals = format.ApplyToGrandTotalCell;
            this.applyCells= format.ApplyToCell;
        }

        /// <summary>
        /// Normalizes a stored condition value into the type the matching property edits. Numeric
        /// columns give decimal, and a null value gives 0 through Convert.ToDecimal. String columns
        /// give the value's text or null. DateTime columns give the date or the current time, and
        /// any other column type gives null.
        /// </summary>
        private object ConvertFrom(object value)
        {
            if (Connection.IsNumericType(column.DataType, connection))
            {
                return Convert.ToDecimal(value);
            }
            else if (column.DataType == typeof(string))
            {
                string s = value as string;
                if (s == null && value != null)
                {
                    return value.ToString();
                }
                else
                {
                    return s;
                }
            }
            else if (column.DataType == typeof(DateTime))
            {
                if (value is DateTime)
                {
                    return (DateTime)value;
                }
                return DateTime.Now;
            }

            return null;
        }

        /// <summary>
        /// Writes every edited setting back to format and requires a selected field, since
        /// field.Name is read. A condition whose PivotGrid is still null is added to
        /// grid.FormatConditions. Newly created conditions are added this way, while ones already
        /// on a grid are updated in place.
        /// </summary>
        public void ApplyChanges()
        {
            format.Appearance.BackColor = backColor;
            format.Appearance.BackColor2 = backColor2;
            format.Appearance.BorderColor = borderColor;
            format.Appearance.Font = font;
            format.Appearance.ForeColor = foreColor;
            format.Appearance.GradientMode = gradientMode;
            format.Appearance.Image = image;
            // Flags are copied one by one onto the format's own Options object.
            format.Appearance.Options.HighPriority = options.HighPriority;
            format.Appearance.Options.UseBackColor = options.UseBackColor;
            format.Appearance.Options.UseBorderColor = options.UseBorderColor;
            format.Appearance.Options.UseFont = options.UseFont;
            format.Appearance.Options.UseForeColor = options.UseForeColor;
            format.Appearance.Options.UseImage = options.UseImage;
            format.Appearance.Options.UseTextOptions = options.UseTextOptions;
            format.Appearance.TextOptions.HAlignment = textOptions.HAlignment;
            format.Appearance.TextOptions.Trimming = textOptions.Trimming;
            format.Appearance.TextOptions.VAlignment = textOptions.VAlignment;
            format.Appearance.TextOptions.WordWrap= textOptions.WordWrap;

            format.Field = field;
            format.FieldName = field.Name;
            format.Condition = (DevExpress.XtraGrid.FormatConditionEnum)condition;
            format.Value1 = ConvertTo(value1);
            format.Value2 = ConvertTo(value2);
            // Both the custom total and total cell flags follow the single subtotals setting.
            format.ApplyToCustomTotalCell = format.ApplyToTotalCell = applySubTotals;
            format.ApplyToGrandTotalCell = applyGrandTotals;
            format.ApplyToCell = applyCells;
            if (format.PivotGrid == null)
            {
                grid.FormatConditions.Add(format);
            }
        }

        /// <summary>
        /// Turns an edited value back into the column's CLR type. For numeric columns a non-decimal
        /// slot becomes 0. Integer conversions by Convert round to the nearest whole number with
        /// ties to even, e.g. 2.5 becomes 2 for an int column. They throw OverflowException when
        /// out of range, e.g. 300 for a byte column. Numeric types not listed here keep the
        /// decimal.
        /// </summary>
        private object ConvertTo(object value)
        {
            if (Connection.IsNumericType(column.DataType, connection))
            {
                decimal d = 0;
                
                if (value is decimal)
                {
                    d = (decimal)value;
                }

                if (column.DataType == typeof(byte))
                {
                    return Convert.ToByte(d);
                }
                else if (column.DataType == typeof(sbyte))
                {
                    return Convert.ToSByte(d);
                }
                else if (column.DataType == typeof(short))
                {
                    return Convert.ToInt16(d);
                }
                else if (column.DataType == typeof(ushort))
                {
                    return Convert.ToUInt16(d);
                }
                else if (column.DataType == typeof(int))
                {
                    return Convert.ToInt32(d);
                }
                else if (column.DataType == typeof(uint))
                {
                    return Convert.ToUInt32(d);
                }
                else if (column.DataType == typeof(long))
                {
                    return Convert.ToInt64(d);
                }
                else if (column.DataType == typeof(ulong))
                {
                    return Convert.ToUInt64(d);
                }
                else if (column.DataType == typeof(float))
                {
                    return Convert.ToSingle(d);
                }
                else if (column.DataType == typeof(double))
                {
                    return Convert.ToDouble(d);
                }

                return d;
            }
            else if (column.DataType == typeof(string))
            {
                string s = value as string;
                if (s == null && value != null)
                {
                    return value.ToString();
                }
                else
                {
                    return s;
                }
            }
            else if (column.DataType == typeof(DateTime))
            {
                if (value is DateTime)
                {
                    return (DateTime)value;
                }
                return DateTime.Now;
            }

            return null;
        }   
        #endregion

        #region Private functions

        /// <summary>
        /// Stores the field and looks up its column by FieldName in table; the DataTable string
        /// indexer returns null for an unknown name, so column is only usable when the field maps
        /// to a table column.
        /// </summary>
        private void SetField(PivotGridFieldBase pivotGridField)
        {
            field = pivotGridField;
            column = table.Columns[field.FieldName];
        }

        #endregion

        #region Overridden functions

        /// <summary>
        /// Describes the condition using the column caption and the stored values, formatted
        /// through Global.GetString keyed by this type. The range conditions use both values and
        /// the others only value1. Any other condition gives the bare caption.
        /// </summary>
        public override string ToString()
        {
            PivotFieldConditionEnum cond = condition;
            switch(cond)
            {
                case (PivotFieldConditionEnum.Between):
                    return Global.GetString(typeof(PivotFieldFormatProperties), "{0} < {1} <= {2}", value1, column.Caption, value2);
                case (PivotFieldConditionEnum.NotBetween):
                    return Global.GetString(typeof(PivotFieldFormatProperties), "{0} <= {1} < {2}", value2, column.Caption, value1);
                case (PivotFieldConditionEnum.Equal):
                    return Global.GetString(typeof(PivotFieldFormatProperties), "{0} = {1}", column.Caption, value1);
                case (PivotFieldConditionEnum.Greater):
                    return Global.GetString(typeof(PivotFieldFormatProperties), "{0} > {1}", column.Caption, value1);
                case (PivotFieldConditionEnum.GreaterOrEqual):
                    return Global.GetString(typeof(PivotFieldFormatProperties), "{0} >= {1}", column.Caption, value1);
                case (PivotFieldConditionEnum.Less):
                    return Global.GetString(typeof(PivotFieldFormatProperties), "{0} < {1}", column.Caption, value1);
                case (PivotFieldConditionEnum.LessOrEqual):
                    return Global.GetString(typeof(PivotFieldFormatProperties), "{0} <= {1}", column.Caption, value1);
                case (PivotFieldConditionEnum.NotEqual):
                    return Global.GetString(typeof(PivotFieldFormatProperties), "{0} != {1}", column.Caption, value1);
                default:
                    return column.Caption;
            }
        }

        #endregion
    }
}
