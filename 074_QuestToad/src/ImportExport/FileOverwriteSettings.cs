using System;

namespace Quest.Toad.ImportExport
{
	public class FileOverwriteSettings
	{
	}
}
