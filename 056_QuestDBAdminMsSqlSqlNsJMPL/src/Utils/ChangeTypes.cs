namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils {
	#region ChangeTypes
	/// <summary>
	/// Change type
	/// </summary>
	public enum ChangeTypes
	{
        /// <summary>
		/// None
		/// </summary>
		None,
        /// <summary>
        /// The names here are used as labels, and no underlying values are given, so they are
        /// numbered in order from None as 0.
        /// </summary>
        Grant,
        WithGrant,
        Deny,
        Revoke,
        RevokeWithGrant,
        RevokeAllWithGrant,

        /// <summary>
		/// DenyWithGrant
		/// </summary>
        DenyWithGrant
    }

	#endregion
}
