/*
 * An empty class with no members and no behavior.
 */
using System;

namespace Quest.Toad.Settings
{
	public class CoordinatedSettings
	{
	}
}
