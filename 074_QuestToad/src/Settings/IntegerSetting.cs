/*
 * Holds a bounded integer setting: the bounds and the default are fixed at construction, and
 * CurrentValue clamps every assignment into the minimum–maximum range. Serialization is handed to
 * ModuleSettings' custom serializer and deserializer. CopyDefaults copies the bounds and the
 * default from another instance but keeps the current value.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;

namespace Quest.Toad.Settings
{
    [Serializable]
	sealed public class IntegerSetting : ISerializable, ISettingsDefaults
	{

		#region Setting Construction

		int defaultValue;
		int currentValue;
		/// <summary>
		/// These initializers also run before the deserializing constructor, so the bounds start at
		/// the full int range until CustomDeserializer sets them.
		/// </summary>
		int minValue = int.MinValue;
		int maxValue = int.MaxValue;

		public IntegerSetting(int minValue, int maxValue, int initialValue)
		{
			this.minValue = minValue;
			this.maxValue = maxValue;
			this.defaultValue = initialValue;
			this.currentValue = initialValue;
		}

		#endregion

		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo sinfo, StreamingContext context)
		{

		    ModuleSettings.CustomSerializer(this, sinfo, context);

		}

		/// <summary>
		/// Serialization calls this constructor to rebuild an instance;
		/// ModuleSettings.CustomDeserializer fills the fields from sinfo.
		/// </summary>
		public IntegerSetting(SerializationInfo sinfo, StreamingContext context)
		{
		    ModuleSettings.CustomDeserializer(this, sinfo, context);
		}

		#endregion

		/// <summary>
		/// defaultObject must be an IntegerSetting. The current value is not clamped again, so it
		/// can lie outside the newly copied bounds until it is next set.
		/// </summary>
		void ISettingsDefaults.CopyDefaults(object defaultObject)
		{
			IntegerSetting ds = defaultObject as IntegerSetting;
			this.minValue = ds.minValue;
			this.maxValue = ds.maxValue;
			this.defaultValue = ds.defaultValue;
		}

		#region Accessors

		[DefaultValue(int.MinValue)]
		public int MinValue
		{
			get
			{
				return this.minValue;
			}
		}

		[DefaultValue(int.MaxValue)]
		public int MaxValue
		{
			get
			{
				return this.maxValue;
			}
		}

		[DefaultValue(0)]
		public int DefaultValue
		{
			get
			{
				return this.defaultValue;
			}
		}

		[DefaultValue(0)]
		public int CurrentValue
		{
			get
			{
				return this.currentValue;
			}
			set
			{
				// Out-of-range values are clamped, not rejected: with bounds 1 and 10, setting 15
				// stores 10 and setting -3 stores 1.
				if(value < minValue)
					currentValue = minValue;
				else if (value > maxValue)
					currentValue = maxValue;
				else
					currentValue = value;
			}
		}
		#endregion

	}

}
