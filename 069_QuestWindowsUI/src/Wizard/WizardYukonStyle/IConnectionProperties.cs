using System;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// The connection panel of a Yukon-style wizard; its link asks for the connection's properties.
	/// </summary>
	public interface IConnectionProperties
	{
		event EventHandler LinkClicked;
	}
}
