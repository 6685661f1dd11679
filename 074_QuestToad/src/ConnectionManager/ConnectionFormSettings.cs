/*
 * Serializable settings for the connection form that hold a tree layout string. The shared object
 * is read through Instance, which casts the result of the base GetInstance lookup.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Quest.Toad.Settings;

namespace Quest.Toad.ConnectionManager
{
	[Serializable]
	public sealed class ConnectionFormSettings : ModuleSettings
	{
		public const string SettingId = "ConnectionFormSettings";

		string treeLayout;

		[DefaultValue(null)]
		public string TreeLayout 
		{
			get {
				return treeLayout;
			}
			set {
				treeLayout = value;
			}
		}

		public ConnectionFormSettings()
		{
		}

		/// <summary>
		/// Deserialization constructor that leaves all restoring to the base class.
		/// </summary>
		public ConnectionFormSettings(SerializationInfo sinfo, StreamingContext sc) : base(sinfo, sc)
		{
		}

		public static ConnectionFormSettings Instance {
			get {
				return (ConnectionFormSettings)GetInstance(typeof(ConnectionFormSettings));
			}
		}

	}
}
