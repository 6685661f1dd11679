/*
 * Holds the code insight options as one serializable ModuleSettings object, reached through
 * Instance. Each option is a field with a plain get/set property over it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// Code insight options: list ordering, secondary lists, object name quoting and casing,
	/// excluded items and the size of the popup.
	/// </summary>
	[Serializable]
	public sealed class InsightSettings : ModuleSettings
	{
		public const string SettingId = "CodeInsight";

		/// <summary>
		/// Enum members take the numbers 0, 1, 2 in declaration order, so reordering them changes
		/// their underlying values.
		/// </summary>
		public enum SortEnum
		{
			None,
			Category,
			All
		}

		public enum ObjectNameQuotingEnum
		{
			AsNeeded,
			Always
		}

		public enum ObjectNameCasingEnum
		{
			AsIs,
			Upper,
			Lower
		}

		/// <summary>
		/// The field initializers give the defaults, and each DefaultValue attribute below must
		/// name the same value, e.g. Category for Sorting.
		/// </summary>
		private SortEnum sorting = SortEnum.Category;
		private bool mergeSecondary;
		private ObjectNameQuotingEnum quoting = ObjectNameQuotingEnum.AsNeeded;
		private ObjectNameCasingEnum casing = ObjectNameCasingEnum.AsIs;
		private bool excludeSystemObjects = true;
		private bool excludeColumnData;
		private bool expandStar = true;
		/// <summary>
		/// Starts as Size.Empty (0 by 0); PopupSize carries no DefaultValue attribute.
		/// </summary>
		private Size popupSize = Size.Empty;

		public InsightSettings()
		{
		}

		/// <summary>
		/// Serialization constructor; it only passes the data on to ModuleSettings.
		/// </summary>
		public InsightSettings(SerializationInfo sinfo, StreamingContext sc)
			: base(sinfo, sc)
		{
		}

		public static InsightSettings Instance
		{
			// GetInstance is given this type and its result is cast back, so it must return an
			// InsightSettings.
			get { return (InsightSettings)GetInstance(typeof(InsightSettings)); }
		}

		[DefaultValue(SortEnum.Category)]
		public SortEnum Sorting
		{
			get { return sorting; }
			set { sorting = value; }
		}

		[DefaultValue(false)]
		public bool MergeSecondary
		{
			get { return mergeSecondary; }
			set { mergeSecondary = value; }
		}

		[DefaultValue(ObjectNameQuotingEnum.AsNeeded)]
		public ObjectNameQuotingEnum Quoting
		{
			get { return quoting; }
			set { quoting = value; }
		}

		[DefaultValue(ObjectNameCasingEnum.AsIs)]
		public ObjectNameCasingEnum Casing
		{
			get { return casing; }
			set { casing = value; }
		}

		[DefaultValue(true)]
		public bool ExcludeSystemObjects
		{
			get { return excludeSystemObjects; }
			set { excludeSystemObjects = value; }
		}

		[DefaultValue(false)]
		public bool ExcludeColumnData
		{
			get { return excludeColumnData; }
			set { excludeColumnData = value; }
		}

		[DefaultValue(true)]
		public bool ExpandStar
		{
			get { return expandStar; }
			set { expandStar = value; }
		}

		public Size PopupSize
		{
			get { return popupSize; }
			set { popupSize = value; }
		}
	}
}
