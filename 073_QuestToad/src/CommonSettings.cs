/*
 * Holds application-wide pivot grid display switches as a serializable settings module, reached
 * through a shared instance supplied by the base settings class.
 */
namespace Quest.Toad
{
	#region Using
	
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.Windows.Forms;
	
	using Quest.Toad.Properties;
	using Quest.Toad.Settings;
	using Quest.Toad.GlobalizedProperties;
	using Quest.Toad.Util;
	
	#endregion
	
	[Serializable]
	public sealed class CommonSettings : ModuleSettings
	{
		public const string SettingId = "Common";
		
		private bool showPivotGridChart = true;
		private bool showPivotGridChartVertical = true;
		
		/// <summary>
		/// Deserialization constructor; the base class restores the stored values.
		/// </summary>
		public CommonSettings(SerializationInfo sinfo, StreamingContext sc) : base(sinfo, sc)
		{
		}
		
		public CommonSettings() {}
		
		/// <summary>
		/// The attribute matches the field initializer, so true is treated as the default value.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowPivotGridChart
		{
			get { return showPivotGridChart; }
			set { showPivotGridChart = value; }
		}
		
		[DefaultValue(true)]
		public bool ShowPivotGridChartVertical
		{
			get { return showPivotGridChartVertical; }
			set { showPivotGridChartVertical = value; }
		}
		
		/// <summary>
		/// Fetches the shared instance from the base registry by type and casts it to this class.
		/// </summary>
		public static CommonSettings Instance
		{
			get { return (CommonSettings) GetInstance(typeof(CommonSettings)); }
		}
	} // Class CommonSettings
} // Namespace
