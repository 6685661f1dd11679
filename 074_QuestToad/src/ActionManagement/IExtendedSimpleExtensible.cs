namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// An ISimpleExtensible control that also hands out the bar manager, toolbar and context menu
	/// of its main control.
	/// </summary>
	public interface IExtendedSimpleExtensible : ISimpleExtensible {
		DevExpress.XtraBars.BarManager BarManager { get; }
		DevExpress.XtraBars.Bar Toolbar { get; }
		DevExpress.XtraBars.PopupMenu PopupMenu { get; }
	}
}
