namespace Quest.Toad.Doe.Components
{
	/// <summary>An entry a trl combo's popup can close with: the text it stands for.</summary>
	public sealed class TrlComboBoxRepositoryItem
	{
		public TrlComboBoxRepositoryItem(string textValue)
		{
			TextValue = textValue;
		}

		public string TextValue { get; private set; }

		public override string ToString()
		{
			return TextValue;
		}
	}
}
