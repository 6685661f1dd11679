namespace Quest.Toad.Filter {
	/// <summary>Indexes of the filter glyphs in the global image list (its image names carry them).</summary>
	public enum ToadImages {
		Filter = 139,
		Filter2 = 344
	}
}
