/*
 * Holds one dimension's settings (grouping, minimum and maximum values, visibility and
 * cardinality) and persists them through custom serialization. The serialization constructor reads
 * the same five keys that GetObjectData writes, so a key renamed in one place must be renamed in
 * the other; the order of keys does not matter because values are looked up by name.
 */
using System;
using System.Runtime.Serialization;


namespace Quest.Toad.LocalStorage
{
	[Serializable]
	public class DimensionSpecification : ISerializable
	{
		IDimensionGrouping grouping;
		object minimumValue;
		object maximumValue;
		bool visible;
		double cardinality;


		public IDimensionGrouping Grouping
		{
			get { return grouping; }
			set { grouping = value; }
		}

		public object MinimumValue
		{
			get { return minimumValue; }
			set { minimumValue = value; }
		}

		public object MaximumValue
		{
			get { return maximumValue; }
			set { maximumValue = value; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		public double Cardinality
		{
			get { return cardinality; }
			set { cardinality = value; }
		}

		public DimensionSpecification(SerializationInfo info, StreamingContext context)
		{
			visible = info.GetBoolean("visible");
			grouping = info.GetValue("grouping", typeof(IDimensionGrouping)) as IDimensionGrouping;
			minimumValue = info.GetValue("minimumValue", typeof(object));
			maximumValue = info.GetValue("maximumValue", typeof(object));
			cardinality = info.GetDouble("cardinality");
		}

		/// <summary>
		/// New instances start visible with cardinality 1.0. The serialization constructor skips
		/// these defaults and takes whatever values were stored.
		/// </summary>
		public DimensionSpecification()
		{
			Visible = true;
			Cardinality = 1.0;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("visible", visible);
			info.AddValue("cardinality", cardinality);
			info.AddValue("grouping", grouping);
			info.AddValue("minimumValue", minimumValue);
			info.AddValue("maximumValue", maximumValue);
		}
	}
}
