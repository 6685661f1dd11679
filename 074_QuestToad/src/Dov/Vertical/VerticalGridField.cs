using DevExpress.XtraVerticalGrid.Rows;

namespace Quest.Toad.Grid.Vertical
{
	/// <summary>One value of a property view: a column of the object's data, under a caption.</summary>
	public class VerticalGridField
	{
		private readonly EditorRow row;

		public VerticalGridField(string fieldName, string caption)
		{
			row = new EditorRow(fieldName);
			row.Properties.Caption = caption ?? fieldName.Replace('_', ' ');
			row.Properties.ReadOnly = true;
		}

		public string FieldName
		{
			get { return row.Properties.FieldName; }
		}

		public EditorRow Row
		{
			get { return row; }
		}
	}
}
