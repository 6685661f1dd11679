using System;

namespace Quest.Toad.Gui.FormPosition
{
	public class FormPosition : System.ComponentModel.Component
	{
	}
}
