/*
 * Holds the editable definition of one table column for a property grid and turns it into the type
 * text and option clause of a CREATE TABLE column. Choosing a datatype through DatatypeTrl refills
 * the available table with the option names that datatype lists. That table then decides which
 * properties the grid shows and which options Options writes, and Datatype consults it for length
 * and decimals. Setting the name, not-null flag, datatype, length or decimals raises
 * CommonUpdated.
 */
namespace Quest.Toad.MySQL.Doe.Table
{
	using System;
	using System.Drawing.Design;
	using System.Collections ;
	using System.Text ;
	using System.Text.RegularExpressions ;
	using System.ComponentModel;
	using Quest.Toad.Db;
	using Quest.Toad.Trl;
	using Quest.Toad.MySQL.Trl;
	using Quest.Toad.GlobalizedProperties;

	/// <summary>
	/// Properties of a table column
	/// </summary>
	public sealed class ColumnProperties : GlobalizedObject,ICloneable
	{
		/// <summary>
		/// Keys are the option names of the current datatype, such as LENGTH or DECIMALS; values
		/// are stored as null, since only key presence is tested.
		/// </summary>
		private readonly Hashtable available=new Hashtable() ;

		private IConnection connection ;
		private string originalName ;
		private string name ;
		/// <summary>
		/// -1 means no length chosen; see Length for the VARCHAR and NAME fallback.
		/// </summary>
		private int length=-1 ;
		/// <summary>
		/// -1 means no decimals, so Datatype writes only the length.
		/// </summary>
		private int decimals=-1 ;
		private bool unsigned ;
		private bool autoIncrement ;
		private ITrl datatypeTrl ;
		private bool binary ;
		private CharType charType ;
		private bool zeroFill ;
		private bool notNull ;
		private bool onUpdateCurrentTimestamp ;
		private string defaultValue;
		private string values ;
		private ITrl characterSet ;
		private ITrl collation ;
		private string comment ;

		private object tag ;

		/// <summary>
		/// Creates new properties objects
		/// </summary>
		public ColumnProperties(IConnection connection)
		{
			this.connection=connection ;
			// Defaults the column to the INT entry of the connection's column type list, assigned
			// through DatatypeTrl so that available is filled too. With no INT entry the datatype
			// stays unset and available stays empty.
			foreach (ITrl trl in ((ITrlList)DatatypeContext).GetTrls())
			{
				if (trl.Name=="INT")
				{
					DatatypeTrl=trl ;
					break ;
				}
			}
		}

		/// <summary>
		/// Used by Clone; every field is taken as given, including the available table, so the
		/// caller must supply the copy.
		/// </summary>
		private ColumnProperties(IConnection connection,string originalName,string name,int length,int decimals,bool unsigned,bool autoIncrement,
			ITrl datatypeTrl,bool binary,CharType charType,bool zeroFill,bool notNull,
			string defaultValue,string values,ITrl characterSet,ITrl collation,Hashtable available,string comment,bool onUpdateCurrentTimestamp,
			object tag)
		{
			this.connection=connection ;
			this.originalName=originalName ;
			this.name=name ;
			this.length=length ;
			this.decimals=decimals ;
			this.unsigned=unsigned ;
			this.autoIncrement=autoIncrement ;
			this.datatypeTrl=datatypeTrl ;
			this.binary=binary ;
			this.charType=charType ;
			this.zeroFill=zeroFill ;
			this.notNull=notNull ;
			this.defaultValue=defaultValue ;
			this.values=values ;
			this.characterSet=characterSet ;
			this.collation=collation ;
			this.onUpdateCurrentTimestamp=onUpdateCurrentTimestamp ;
			this.available=available ;
			this.comment=comment ;
			this.tag=tag ;
		}

		/// <summary>
		/// Implementation of <see cref="ICloneable"/>
		/// </summary>
		/// <returns>Cloned object</returns>
		public object Clone()
		{
			// The available table is copied, so the clone and this object each keep their own
			// option set.
			return new ColumnProperties(connection,originalName,name,length,decimals,unsigned,autoIncrement,
				datatypeTrl,binary,charType,zeroFill,notNull,
				defaultValue,values,characterSet,collation,(Hashtable)available.Clone(),comment,onUpdateCurrentTimestamp,
				tag);
		}

		/// <summary>
		/// Columns are equal when name, datatype and options match
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equality covers only the name, the generated type text and the options clause;
			// not-null, default value, comment and tag are not compared.
			ColumnProperties other=obj as ColumnProperties ;
			if (other==null)
			{
				return false ;
			}
			if (other.Name!=Name)
			{
				return false ;
			}
			if (other.Datatype!=Datatype)
			{
				return false ;
			}
			if (other.Options!=Options)
			{
				return false ;
			}
			return true ;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ;
		}

		#region Public properties

		[Browsable(false)]
		public ITrl DatatypeContext
		{
			get
			{
				// Builds a new list object on each read, located under the connection's type
				// location.
				return new ColumnTypeListTrl(connection.TypeTrl.Location+"COLUMNTYPES",connection) ;
			}
		}

		/// <summary>
		/// Set/Get tag for object, user defined object
		/// </summary>
		[Browsable(false)]
		public object Tag
		{
			get
			{
				return tag ;
			}
			set
			{
				tag=value ;
			}
		}
		
		[Browsable(false)]
		public string Datatype
		{
			get 
			{
				// Example: a DECIMAL whose option list holds LENGTH and DECIMALS, with Length 10
				// and Decimals 2, gives DECIMAL(10,2); Decimals -1 gives DECIMAL(10); Length 0 or
				// below gives just DECIMAL.
				string s=datatypeTrl.Name ;
				if (available.Contains("LENGTH"))
				{
					if (this.Length>0)
					{
						s+="("+this.Length ;
						if (available.Contains("DECIMALS"))
						{
							if (this.Decimals>=0)
							{
								s+=","+this.Decimals; 
							}
						}
						s+=")" ;
					}
				}
				return s ;
			}
		}
		/// <summary>
		/// Character set context for <see cref="Table.ColumnProperties.CharacterSet"/>
		/// </summary>
		[Browsable(false)]
		public ITrl CharacterSetContext
		{
			get
			{
				// Like DatatypeContext, a fresh list object on each read, here of character sets.
				return new CharacterSetListTrl(connection.TypeTrl.Location+"CHARACTERSETS",connection) ;
			}
		}

		#region Common properties

		/// <summary>
		/// Columns name
		/// </summary>
		[GlobalizedName("(name)")]
		[GlobalizedCategory(" Common")]
		public string Name
		{
			get
			{
				return name ;
			}
			set
			{
				name=value ;
				// Passes null as the event arguments, as every CommonUpdated raise in this class
				// does.
				OnCommonUpdated(this,null) ;
			}
		}

		/// <summary>
		/// Columns name
		/// </summary>
		[Browsable(false)]
		public string OriginalName
		{
			get
			{
				return originalName ;
			}
			set 
			{
				originalName=value ;
			}
		}
		
		/// <summary>
		/// States that currecnt column wont' accept NULLs
		/// </summary>
		[GlobalizedCategory(" Common")]
		[GlobalizedName("Not Null")]
		public bool NotNull
		{
			get
			{
				return notNull ;
			}
			set
			{
				notNull=value ;
				OnCommonUpdated(this,null) ;
			}
		}
		
		/// <summary>
		/// Comment for a column
		/// </summary>
		[GlobalizedCategory(" Common")]
		[GlobalizedName("Comment")]
		public string Comment
		{
			get
			{
				return comment ;
			}
			set 
			{
				comment=value ;
			}
		}		

		/// <summary>
		/// Default value
		/// </summary>
		[GlobalizedName("Default value")]
		[GlobalizedCategory(" Common")]
		public string DefaultValue
		{
			get {return defaultValue;}
			set {defaultValue=value;}
		}

		/// <summary>
		/// Data type of a current column
		/// </summary>
		[PropertyChange(true)]
		[GlobalizedCategory(" Common")]
		[Editor(typeof(TrlEditor),typeof(UITypeEditor))]
		[GlobalizedName("Datatype")]
		[TrlEditor("DatatypeContext",TrlDisplayType.List)]
		public ITrl DatatypeTrl
		{
			get 
			{
				return datatypeTrl;
			}
			set 
			{
				datatypeTrl=value;
				// Clears before refilling so options of the previous datatype no longer show in
				// the grid or reach Options.
				available.Clear() ;
				ITrlList trlList=datatypeTrl as ITrlList ;
				// A datatype that is not a list leaves available empty, which hides every
				// option-backed property.
				if (trlList!=null)
				{
					foreach (ITrl trl in trlList.GetTrls())
					{
						available[trl.Name]=null ;
					}
				}
				OnCommonUpdated(this,null) ;
			}
		}
		
		/// <summary>
		/// Length of a column
		/// </summary>
		[GlobalizedName("Length")]
		[GlobalizedCategory(" Common")]
		public int Length
		{
			get 
			{
				// An unset length reads as 20 for VARCHAR and NAME, so Datatype gives VARCHAR(20)
				// when the datatype offers LENGTH; other types keep returning -1.
				if (this.length < 0)
				{
					if (DatatypeTrl.Name == "VARCHAR" ||
						DatatypeTrl.Name == "NAME")
					{
						return 20;
					}
				}                
				return length;
			}
			set 
			{
				length=value ;
				OnCommonUpdated(this,null) ;
			}
		}
			
		/// <summary>
		/// Decimals (after point) on DataType otherwise -1
		/// </summary>
		[GlobalizedName("Decimals")]
		[GlobalizedCategory("Numerical")]
		public int Decimals
		{
			get {return decimals;}
			set
			{
				decimals=value ;
				OnCommonUpdated(this,null) ;
			}
		}

		/// <summary>
		/// Data is stored as unsigned integer if true
		/// </summary>
		[GlobalizedName("Unsigned")]
		[GlobalizedCategory("Numerical")]
		public bool Unsigned
		{
			get {return unsigned;}
			set {unsigned=value;}
		}

		/// <summary>
		/// Column producing values automatically
		/// </summary>
		[GlobalizedCategory("Numerical")]
		[GlobalizedName("Auto increment")]
		public bool AutoIncrement
		{
			get {return autoIncrement;}
			set {autoIncrement=value;}
		}
		/// <summary>
		/// ZeroFill option makes the default for the UNSIGNED attribute to be set to UNSIGNED
		/// </summary>
		[GlobalizedCategory("Numerical")]
		[GlobalizedName("Zero fill")]
		public bool ZeroFill
		{
			get {return zeroFill;}
			set {zeroFill=value;}
		}
		/// <summary>
		/// If true, value is binary
		/// </summary>
		[GlobalizedName("Binary")]
		[GlobalizedCategory("Character")]
		public bool Binary
		{
			get {return binary;}
			set {binary=value;}
		}

		/// <summary>
		/// CharType
		/// </summary>
		[GlobalizedCategory("Character")]
		[GlobalizedName("Character type")]
		public CharType CharType
		{
			get {return charType;}
			set {charType=value;}
		}

		/// <summary>
		/// Character set
		/// </summary>
		[GlobalizedName("Character set")]
		[TrlEditor("CharacterSetContext",TrlDisplayType.List)]
		[Editor(typeof(TrlEditor),typeof(UITypeEditor))]
		[GlobalizedCategory("Character")]
		public ITrl CharacterSet
		{
			get {return characterSet;}
			set {characterSet=value;}
		}
		/// <summary>
		/// Collation for a character set of a character type
		/// </summary>
		[Editor(typeof(TrlEditor),typeof(UITypeEditor))]
		[GlobalizedName("Collation")]
		[PropertyChange(true)]
		[TrlEditor("CharacterSet",TrlDisplayType.List)]
		[GlobalizedCategory("Character")]
		public ITrl Collation
		{
			// The editor attribute names CharacterSet as its list context, so the collations
			// offered follow the selected character set.
			get {return collation;}
			set {collation=value;}
		}

		/// <summary>
		/// On update current timestamp
		/// </summary>
		[GlobalizedCategory("Timestamp")]
		[GlobalizedName("On update current")]
		[PropertyChange(false)]
		public bool OnUpdateCurrentTimestamp
		{
			get {return onUpdateCurrentTimestamp;}
			set {onUpdateCurrentTimestamp=value;}
		}

		/// <summary>
		/// String list contain allowed ENUM and SET type values
		/// </summary>
		[GlobalizedName("Values")]
		[GlobalizedCategory("Set or enumeration")]
		public string Values
		{
			get {return values;}
			set {values=value;}
		}
		#endregion

		#endregion
		#region Events and raising

		/// <summary>
		/// Fired when "common parameters" gets modified on the column
		/// </summary>
		[Browsable(false)]
		public event EventHandler CommonUpdated
		{
			add{Events.AddHandler(commonUpdatedEvent,value);}
			remove {Events.RemoveHandler(commonUpdatedEvent,value);}
		}

		/// <summary>
		/// Static key shared by all instances for storing handlers in each object's own Events
		/// list.
		/// </summary>
		private static readonly object commonUpdatedEvent=new object() ;

		private void OnCommonUpdated(object sender,EventArgs args)
		{
			// Handlers live in the Events list under commonUpdatedEvent; with none registered,
			// nothing is called.
			EventHandler handler=(EventHandler)Events[commonUpdatedEvent] ;
			if (handler!=null)
			{
				handler(sender,args) ;
			}
		}

		#endregion

		#region Fore hinding some properties

		private bool PropertyFilter(string name)
		{
			// Maps a property name to the option key that must be in available for it to show;
			// names not listed, such as Name, NotNull and Comment, always show.
			switch (name)
			{
				case "DefaultValue":
					return available.Contains("DEFAULT") ;
				case "Length":
					return available.Contains("LENGTH") ;
				case "Decimals":
					return available.Contains("DECIMALS") ;
				case "Unsigned":
					return available.Contains("UNSIGNED") ;
				case "AutoIncrement":
					return available.Contains("AUTO_INCREMENT") ;
				case "Binary":
					return available.Contains("BINARY") ;
				case "CharType":
					// CharType shows only while no character set and no collation are chosen;
					// picking either hides it and also drops it from Options.
					if (this.CharacterSet == null && this.Collation == null)
					{
						return available.Contains("CHARTYPE") ;
					}
					return false;
				case "ZeroFill":
					return available.Contains("ZEROFILL") ;
				case "CharacterSet":
					// CharacterSet and Collation share the CHARACTERTYPE key, so they show or hide
					// together.
					return available.Contains("CHARACTERTYPE") ;
				case "Collation":
					return available.Contains("CHARACTERTYPE") ;
				case "Values":
					return available.Contains("VALUES") ;
				case "OnUpdateCurrentTimestamp":
					return available.Contains("TIMESTAMP") ;
			}
			return true ;
		}

		/// <summary>
		/// Property filter
		/// </summary>
		/// <returns>true if this property should be showed </returns>
		protected override bool PropertyFilter(PropertyDescriptor oProp)
		{
			// Delegates to the name-based filter so the grid and Options apply the same rules.
			return PropertyFilter(oProp.Name) ;
		}

		[Browsable(false)]
		public bool NeedValues
		{
			get
			{
				// True when the current datatype lists VALUES.
				return PropertyFilter("Values") ;
			}
		}

		/// <summary>
		/// Options part of a CREATE TABLE clause
		/// </summary>
		[Browsable(false)]
		public string Options
		{
			get
			{
				StringBuilder sb=new StringBuilder() ;
				// Writes a parenthesised value list only when text is present and the datatype
				// takes values.
				if (!string.IsNullOrEmpty(Values) && PropertyFilter("Values")) 
				{
					sb.Append("(");
					string items = values.Trim();
					// Outer parentheses typed by the user are removed so they are not doubled by
					// the ones written around the list.
					if (items.StartsWith("(") && items.EndsWith(")"))
					{
						items = items.Substring(1, items.Length - 2);
						items = items.Trim();
					}
					// Text starting with a quote is taken as already quoted and copied unchanged.
					if (items.StartsWith("'"))
					{
						sb.Append(items);
					}
					else
					{
						// Splits on commas with any surrounding spaces; group 1 of each match
						// holds one item without trailing spaces. Example: a, b ,c yields a, b and
						// c, written as ('a','b','c'); empty items between commas produce no match
						// and are dropped.
						Regex oStringRegex = new Regex(@"([^,]*[^,\s])(?:(?:\s*,\s*)|$)");
						Match oMatch = oStringRegex.Match(items);
						bool comma = false;
					
						while (oMatch.Success)
						{
							if (comma) 
								sb.Append(",");
							else
								comma = true;

							// Backslashes are doubled before quotes are escaped, so the backslash
							// added for a quote is not doubled again. Example: it's becomes
							// 'it\'s'.
							sb.Append("'" + oMatch.Groups[1].Value.Replace(@"\", @"\\").Replace("'","\\\'") + "'");
							oMatch = oMatch.NextMatch();
						}
					}
					sb.Append(")") ;
				}
				if (Unsigned && PropertyFilter("Unsigned"))
				{
					sb.Append(" UNSIGNED")  ;
				}
				if (AutoIncrement && PropertyFilter("AutoIncrement"))
				{
					sb.Append(" AUTO_INCREMENT") ;
				}
				if (Binary && PropertyFilter("Binary"))
				{
					sb.Append(" BINARY") ;
				}
				// No flag gates this: whenever CharType is shown, BINARY is written for
				// CharType.Binary and ASCII for any other value.
				if (this.PropertyFilter("CharType"))
				{
					if (this.CharType==CharType.Binary)
					{
						sb.Append(" BINARY") ;
					}
					else
					{
						sb.Append(" ASCII") ;
					}
				}
				if (ZeroFill && PropertyFilter("ZeroFill"))
				{
					sb.Append(" ZEROFILL") ;
				}
				if (CharacterSet!=null && PropertyFilter("CharacterSet"))
				{
					sb.Append(" CHARACTER SET "+CharacterSet.Name) ;
				}
				if (Collation!=null && PropertyFilter("Collation"))
				{
					sb.Append(" COLLATE "+Collation.Name) ;
				}
				if (OnUpdateCurrentTimestamp && PropertyFilter("OnUpdateCurrentTimestamp"))
				{
					sb.Append(" ON UPDATE CURRENT_TIMESTAMP") ;
				}
				// Every option but the value list starts with a space; the result is empty when
				// nothing applies.
				return sb.ToString() ;
			}
		}
		#endregion
	}
}
