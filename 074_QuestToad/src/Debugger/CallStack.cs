namespace Quest.Toad.Debugger
{
	/// <summary>
	/// Call stack location entry
	/// </summary>
	public sealed class CallStack
	{
		/// <summary>
		/// The array is held by reference; GetLocations returns the same instance.
		/// </summary>
		private CodeLocation[] location;

		/// <summary>
		/// Initialize the stack with array of locations
		/// </summary>
		public CallStack(CodeLocation[] location)
		{
			this.location = location;
		}

		/// <summary>
		/// Get the locations of the stack
		/// </summary>
		public CodeLocation[] GetLocations()
		{
			return location;
		}
	}
}
