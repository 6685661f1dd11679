namespace Quest.Toad.Trl {
	/// <summary>A trl in a list, shown by its name.</summary>
	public sealed class TrlNameHolder : TrlHolder {
		public TrlNameHolder(ITrl trl) : base(trl) {}

		public override string ToString() {
			return trl.Name;
		}
	}
}
