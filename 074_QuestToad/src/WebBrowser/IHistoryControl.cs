using System;

namespace Quest.Toad.WebBrowser
{
	public interface IHistoryControl
	{
	}
}
