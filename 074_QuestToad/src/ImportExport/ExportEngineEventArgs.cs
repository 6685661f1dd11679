/*
 * Event data reporting whether an export run ended with an error, fixed at construction.
 */
using System;
using Quest.Toad.Db;

namespace Quest.Toad.ImportExport
{
	[Serializable]
	public sealed class ExportEngineEventArgs : EventArgs
	{
		public ExportEngineEventArgs(bool hadError)
		{
			this.hadError = hadError;
		}

		public bool HadError
		{
			get
			{
				return hadError;
			}
		}

		private bool hadError;
	}
}
