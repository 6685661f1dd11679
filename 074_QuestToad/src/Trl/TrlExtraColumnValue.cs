using System;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// The value an extra column of an object list has for one object.
	/// </summary>
	public class TrlExtraColumnValue
	{
		private readonly TrlExtraColumn extraColumn;
		private readonly object value;

		public TrlExtraColumnValue(TrlExtraColumn extraColumn, object value)
		{
			this.extraColumn = extraColumn;
			this.value = value;
		}

		public TrlExtraColumn ExtraColumn
		{
			get { return extraColumn; }
		}

		public bool ShowInBrowser
		{
			get { return extraColumn.ShowInBrowser; }
		}

		public string Caption
		{
			get { return extraColumn.Caption; }
		}

		public object Value
		{
			get { return value; }
		}
	}
}
