/*
 * Holds the options for a schema report: on/off flags for report sections and two lists of
 * excluded property group and property item IDs. IncludeGroup and IncludeProperty answer filter
 * queries by checking that an ID is absent from those lists. An instance comes from a dataset's
 * group rows, from serialized data through ModuleSettings, or from Clone.
 */
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.ComponentModel;
using System;
using Quest.Toad.Settings;

namespace Quest.Toad.SchemaReport
{
	[Serializable]
	public sealed class ReportSettings : ISerializable, System.ICloneable
	{
		private bool includeHeader = true;
		[DefaultValue(true)]
		public bool IncludeHeader
		{
		    get { return includeHeader; }
		    set { includeHeader = value; }
		}

		[DefaultValue(false)]
		public bool IncludeSystemObjects
		{
			get { return includeSystemObjects; }
			set { includeSystemObjects = value; }
		}
		private bool includeSystemObjects;

		private bool includeLinks = true;
		[DefaultValue(true)]
		public bool IncludeLinks
		{
		    get { return includeLinks; }
		    set { includeLinks = value; }
		}
	
		
		private bool includeComments = true;
		[DefaultValue(true)]
		public bool IncludeComments
		{
		    get { return includeComments; }
		    set { includeComments = value; }
		}
		
		
		private bool includeHeadingEnumeration = true;
		[DefaultValue(true)]
		public bool IncludeHeadingEnumeration
		{
		    get { return includeHeadingEnumeration; }
		    set { includeHeadingEnumeration = value; }
		}
		
		
		private bool includeTOC = true;
		[DefaultValue(true)]
		public bool IncludeTOC
		{
		    get { return includeTOC; }
		    set { includeTOC = value; }
		}
		
		
		/// <summary>
		/// Starts empty, so every group counts as included until an ID is added.
		/// </summary>
		private System.Collections.Specialized.StringCollection excludePropertyGroups = new StringCollection();
		public StringCollection ExcludePropertyGroups
		{
		    get { return excludePropertyGroups; }
		    set { excludePropertyGroups = value; }
		}
		
		private System.Collections.Specialized.StringCollection excludePropertyItems = new StringCollection();
		public StringCollection ExcludePropertyItems
		{
		    get { return excludePropertyItems; }
		    set { excludePropertyItems = value; }
		}

		/// <summary>
		/// Copies list contents into this instance's own collections, so editing a clone's
		/// exclusions leaves the source unchanged.
		/// </summary>
		private ReportSettings (ReportSettings copy)
		{
			foreach (string s in copy.excludePropertyGroups)
				excludePropertyGroups.Add(s);
			foreach (string s in copy.excludePropertyItems)
				excludePropertyItems.Add(s);
			
			includeComments = copy.includeComments;
			includeHeader = copy.includeHeader;
			includeHeadingEnumeration = copy.includeHeadingEnumeration;
			includeLinks = copy.includeLinks;
			includeTOC = copy.includeTOC;
			includeSystemObjects = copy.includeSystemObjects;
		}

		/// <summary>
		/// Inverted membership test: with ExcludePropertyItems empty, every type returns true.
		/// </summary>
		public bool IncludeProperty (string propertyType)
		{
			return !excludePropertyItems.Contains(propertyType);
		}

		public bool IncludeGroup (string propertyGroupType)
		{
			return !excludePropertyGroups.Contains(propertyGroupType);
		}

		/// <summary>
		/// Adds only groups whose row has Included false; for example, three rows with one
		/// unincluded give one excluded ID. Item exclusions stay empty and flags keep their
		/// defaults.
		/// </summary>
		public ReportSettings (BaseReportDataSet dataset)
		{
			foreach (BaseReportDataSet.PropertyGroupTypeRow row in dataset.PropertyGroupType)
			{
				if (!row.Included)
					excludePropertyGroups.Add(row.GroupID);
			}
		}

		/// <summary>
		/// Field initializers run before this body, so the defaults are set before ModuleSettings
		/// fills the fields.
		/// </summary>
		public ReportSettings (SerializationInfo sinfo, StreamingContext sc)
		{
			ModuleSettings.CustomDeserializer(this, sinfo, sc);
		}

		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			ModuleSettings.CustomSerializer(this, info, context);
		}

		public ReportSettings Clone()
		{
			return new ReportSettings(this);
		}

		/// <summary>
		/// Explicit implementation lets the public Clone return ReportSettings while ICloneable
		/// still gets an object.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}
	}
}
