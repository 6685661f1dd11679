using System;

namespace Quest.Toad.Gui.Confirmations
{
	/// <summary>
	/// Identifies a confirmation by an enum value. DontShowText and CheckedByDefault are optional
	/// and stay null and false when not given.
	/// </summary>
	public class ConfIdentifier : ConfParam
	{
		/// <summary>
		/// The fields are set only in the constructors, so an instance does not change after
		/// creation.
		/// </summary>
		private Enum identifier;
		private string dontShowText;
		private bool checkedByDefault;

        /// <summary>
        /// Gets the don't show text.
        /// </summary>
        /// <value>The don't show text.</value>
		public string DontShowText
		{
			get { return dontShowText; }
		}

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public Enum Identifier
		{
			get { return identifier; }
		}

		/// <summary>
		/// Gets a value indicating whether [checked by default].
		/// </summary>
		/// <value><c>true</c> if [checked by default]; otherwise, <c>false</c>.</value>
		public bool CheckedByDefault
		{
			get { return checkedByDefault; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfIdentifier"/> class.
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		public ConfIdentifier(Enum identifier)
		{
			// DontShowText stays null and CheckedByDefault stays false with this overload.
			this.identifier = identifier;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfIdentifier"/> class.
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <param name="dontShowText">The don't show text.</param>
		public ConfIdentifier(Enum identifier, string dontShowText)
		{
			this.identifier = identifier;
			// CheckedByDefault stays false with this overload.
			this.dontShowText = dontShowText;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfIdentifier"/> class.
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <param name="dontShowText">The don't show text.</param>
		/// <param name="checkedByDefault">if set to <c>true</c> [checked by default].</param>
		public ConfIdentifier(Enum identifier, string dontShowText, bool checkedByDefault)
		{
			this.identifier = identifier;
			this.dontShowText = dontShowText;
			this.checkedByDefault = checkedByDefault;
		}
	}
}
