namespace Quest.Toad.Controls
{
	using System;


	/// <summary>
	/// Indicates whether a property is editable.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class EditableAttribute : Attribute
	{

		#region Fields (1) 

		/// <summary>
		/// Properties are editable unless the attribute is given false.
		/// </summary>
		private bool editable = true;

		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Initializes a new instance of the <see cref="EditableAttribute">EditableAttribute</see> class.
		/// </summary>
		public EditableAttribute()
		{
			editable = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditableAttribute">EditableAttribute</see> class.
		/// </summary>
		public EditableAttribute(bool editable)
		{
			this.editable = editable;
		}

		#endregion Constructors 

		#region Properties (1) 

		/// <summary>
		/// Returns whether the property is editable.
		/// </summary>
		/// <value>
		/// <b>true</b> if the property is Editable; otherwise, <b>false</b>.
		/// </value>
		public bool Editable
		{
			get { return editable; }
		}

		#endregion Properties 

	}
}
