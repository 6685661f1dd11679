/*
 * Describes how one source column is paired with one target column for comparison, and whether
 * that pair is compared and used as a key. The Source and Target setters keep the caption strings
 * in step with the attached columns. The derived type copies an existing pair and adds two extra
 * name strings. Only the flags and captions take part in serialization, so the captions are what
 * keeps the column names once the column objects are gone.
 */
using System;

namespace Quest.DataCompare.PL
{
	/// <summary>
	/// Each Source or Target assignment overwrites the matching caption. Set the captions after the
	/// columns if they must differ from the column names.
	/// </summary>
	[Serializable]
	public class ColumnPair
	{
		private bool m_NeedCompare;
		private bool m_IsKeyColumn;
		private string m_CaptionSource;
		private string m_CaptionTarget;
		
		/// <summary>
		/// The column objects are left out of serialization. After a round trip, only CaptionSource
		/// and CaptionTarget still identify the columns.
		/// </summary>
		[NonSerialized]
		private ObjectColumn m_Source;
		[NonSerialized]
		private ObjectColumn m_Target;
		
		
		public string CaptionSource
		{
			get { return m_CaptionSource; }
			set { m_CaptionSource = value; }
		}

		public string CaptionTarget
		{
			get { return m_CaptionTarget; }
			set { m_CaptionTarget = value; }
		}

		public bool NeedCompare
		{
			get { return m_NeedCompare; }
			set { m_NeedCompare = value; }
		}

		public bool IsKeyColumn
		{
			get { return m_IsKeyColumn; }
			set { m_IsKeyColumn = value; }
		}

    /// <summary>
    /// Joins the two captions with " - ", for example "ID - CUST_ID". A null caption becomes an
    /// empty part, giving "ID - " when no target is mapped.
    /// </summary>
    public string PairName
    {
      get{return m_CaptionSource + " - " + m_CaptionTarget ;}
    }

		public ObjectColumn Source
		{
			get { return m_Source;}
			// Takes the column's Name as the source caption, or null when the column is cleared.
			set
			{
				m_Source = value;
				if( value != null )
				{
					m_CaptionSource = value.Name;
				}else
				{
					m_CaptionSource = null;
				}
			}
		}

		public ObjectColumn Target
		{
			get { return m_Target;}
			set
			{
				m_Target = value;		
				if( value != null )
				{
					m_CaptionTarget = value.Name;
				}else
				{
					m_CaptionTarget = null;
				}
			}
		}
	}

	/// <summary>
	/// Copy of a ColumnPair that also carries two name strings supplied by the caller, exposed
	/// read-only.
	/// </summary>
	class ColumnPairWithUniqueNames : ColumnPair
	{
		/// <summary>
		/// The order matters here. Assigning Source and Target first resets both captions to the
		/// column names, so the captions are copied afterwards to keep the original pair's caption
		/// values. The source pair must not be null.
		/// </summary>
		public ColumnPairWithUniqueNames(ColumnPair pcPairColumn ,string sUniqueSourceName , string sUniqueTargetName) :base()
		{
				this.Source = pcPairColumn.Source;
				this.Target = pcPairColumn.Target;
				this.NeedCompare = pcPairColumn.NeedCompare;
				this.IsKeyColumn = pcPairColumn.IsKeyColumn;
				this.CaptionSource = pcPairColumn.CaptionSource;
				this.CaptionTarget = pcPairColumn.CaptionTarget;
				m_UniqueSourceName = sUniqueSourceName;
				m_UniqueTargetName = sUniqueTargetName;
		
		}
	
		private string m_UniqueSourceName;
		public string UniqueSourceName
		{
			get { return m_UniqueSourceName;}
		}
		private string m_UniqueTargetName;
		public string UniqueTargetName
		{
			get { return m_UniqueTargetName;}
		}
	}

}
