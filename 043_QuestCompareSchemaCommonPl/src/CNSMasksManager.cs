/*
 * Keeps name masks for a schema comparison: each mask pairs a source object name with a target
 * name under one SQL object type, and is used either to rewrite text so the source name becomes
 * the mask's generated name, or to rename source to target. CNSMasksManager groups masks by SQL
 * type, one MasksOfSQLType per type created on the first Add for that type, and passes its
 * database kind down to every text operation. MasksOfSQLType indexes each mask by source name,
 * target name and generated name, and runs MaskText or ConvertName by applying each of its masks
 * in turn. The Direction flag swaps the roles of source and target throughout, so the same masks
 * serve both comparison directions. Schema masks go through a separate rewrite that only touches
 * names used as qualifiers or after the word SCHEMA.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
	public class CNSMasksManager : PlInterfaces.ICNSMasksManager
	{
		#region Class Mask
		public class Mask : INamedObject
		{
			/// <summary>
			/// The type decides in Convert whether the schema-aware rewrite is used; both names are
			/// non-null once the constructor has run.
			/// </summary>
			protected PlInterfaces.SQLObject m_sqlType;
			protected string m_sSourceName;
			protected string m_sTargetName;

			//====================================================
			public Mask(PlInterfaces.ICNSNode iNodeSource, PlInterfaces.ICNSNode iNodeTarget) : this(iNodeSource.Name, iNodeTarget.Name, iNodeSource.ItemType)
			{
				if(iNodeSource == null)
					throw new ArgumentNullException("iNodeSource");
				if(iNodeTarget == null)
					throw new ArgumentNullException("iNodeTarget");

				// Both nodes must be of the same SQL type, because the mask carries a single
				// ItemType taken from the source node.
				if(iNodeSource.ItemType != iNodeTarget.ItemType)
					throw new ApplicationException("Cannot create mask for objects with different types.");
			}

			//====================================================
			public Mask(string sSourceName, string sTargetName, PlInterfaces.SQLObject sqlType)
			{
				if ( sSourceName == null )
					throw new ArgumentNullException("sSourceName");
				if ( sTargetName == null )
					throw new ArgumentNullException("sTargetName");

				m_sSourceName = sSourceName;
				m_sTargetName = sTargetName;
				m_sqlType = sqlType;
			}

			//====================================================
			public virtual string SourceName
			{
				get
				{
					return m_sSourceName;
				}
			}

			//====================================================
			public virtual string GetSourceName(bool Direction)
			{
				// Direction true reads the pair as stored and false swaps it: for a mask A→B,
				// GetSourceName(false) returns B and GetTargetName(false) returns A.
				if(Direction) return SourceName; else return TargetName;
			}

			//====================================================
			public virtual string TargetName
			{
				get
				{
					return m_sTargetName;
				}
			}

			//====================================================
			public virtual string GetTargetName(bool Direction)
			{
				if(Direction) return TargetName; else return SourceName;
			}

			//====================================================
			public virtual string Get(PlInterfaces.MaskElement indOutput, string sName, bool Direction)
			{
				// Full yields the generated mask name; a value outside the three handled cases
				// yields null.
				switch(indOutput)
				{
					case PlInterfaces.MaskElement.Full:
						return Name;
					case PlInterfaces.MaskElement.Source:
						return GetSourceName(Direction);
					case PlInterfaces.MaskElement.Target:
						return GetTargetName(Direction);
				}
				return null;
			}

			//====================================================
			#region ICNSMask Members
			public virtual PlInterfaces.SQLObject ItemType
			{
				get
				{
					return m_sqlType;
				}
			}

			//====================================================
			protected static string GenerateMaskName(PlInterfaces.SQLObject sqlType, string sNameSource, string sNameTarget)
			{
				// Example: type Schema, source DEV, target PROD gives <Mask>#Schema#DEV#PROD#.
				// This string is also the key in MasksOfSQLType's mask table, so it must be unique
				// per type and name pair.
				return "<Mask>#" +  sqlType + "#" + sNameSource + "#" + sNameTarget + "#";
			}

			//====================================================
			public override string ToString()
			{
				return Name;
			}

			#region IMaskable Members
			//====================================================
			public virtual void MaskText(ref string sText, bool Direction, PlInterfaces.DBInd dbIdx)
			{
				// Replaces the direction-dependent source name with the generated name, which does
				// not depend on Direction, so text masked from either side ends up with the same
				// placeholder.
				Convert(ref sText, GetSourceName(Direction), Name, dbIdx);
			}
			#endregion

			//====================================================
			public virtual void ConvertName(ref string sText, bool Direction, PlInterfaces.DBInd dbIdx)
			{
				// Replaces the direction-dependent source name with its counterpart; for mask A→B,
				// Direction false turns B into A.
				Convert(ref sText, GetSourceName(Direction), GetTargetName(Direction), dbIdx);
			}

			//====================================================
			protected virtual void Convert(ref string sText, string sSource, string sTarget, PlInterfaces.DBInd dbIdx)
			{
				// Null names throw, while null text is left untouched; names that are equal in a
				// case-sensitive comparison mean there is nothing to do.
				if(sSource == null)
					throw new ArgumentNullException("sSource");
				if(sTarget == null)
					throw new ArgumentNullException("sTarget");

				if(sText == null)
					return;

				if(sSource == sTarget) return;

				// Schema names take the context-aware path, which rewrites only qualified or
				// SCHEMA-prefixed occurrences.
				if(PlInterfaces.SQLObject.Schema == m_sqlType)
				{
					ConvertSchemas(ref sText, sSource, sTarget, dbIdx);
					return;
				}
				
				// sSource is escaped before it goes into the pattern, so regex metacharacters in
				// a name match literally. The lookarounds only forbid a word character on each
				// side, so a name at the very start or end of the text is also replaced.
				Regex rOldRegex =
					new Regex(
						string.Format(@"((?<!\w){0}(?!\w))", Regex.Escape(sSource)), 
						RegexOptions.IgnoreCase | RegexOptions.Compiled);
				// Every occurrence is replaced regardless of case: with source EMP and target
				// EMP2, "select * from emp e" becomes "select * from EMP2 e", while EMPLOYEE is
				// left alone.
				sText = rOldRegex.Replace(sText, sTarget);
			}

            /// <summary>
            /// Process the text removing not necessary quote marks and handling commented text
            /// </summary>
            /// <remarks>For DB2s should remove quote marks ('"') while quoting (only if needed) and doing for all names.</remarks>
			protected virtual void ConvertSchemas(ref string sText, string sSource, string sTarget, PlInterfaces.DBInd dbIdx)
			{
				// Singleline lets . cross newlines, so a block comment spanning several lines is
				// matched as one piece.
				RegexOptions regexOptions = RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline;

				// match also comments
				string regexCommentsPart = @"(--.*?(\n|\z))|(/\*.*?\*/)";
			
				// For Sybase, single-quoted literals are matched whole as well, so names inside
				// string text starting at the scan position are not rewritten.
				if (dbIdx == PlInterfaces.DBInd.Sybase)
					regexCommentsPart += "|('.*?')";   // match also text

				// Where a comment (or a Sybase literal) starts at the scan position, it is matched
				// on its own without a match group and so is left as is. Otherwise the pattern
				// captures an optional preceding word in prev, then whitespace, comments, opening
				// parentheses or equals signs, an optional double quote in quot, the escaped name
				// in match with no word character on either side, an optional closing quote and an
				// optional trailing dot.
				string regexTextPart = regexCommentsPart + @"|(?<prev>[\w]+){0,1}([\s]*((--[^\n]*?(\n|\z))|(/\*.*?\*/))*[\s\(=]*)(?<quot>""){0,1}(?<match>(?<!\w)" + Regex.Escape(sSource) + @"(?!\w))""{0,1}(?<dot>\.){0,1}";

				Regex regex = new Regex(regexTextPart, regexOptions);
				MatchCollection mColl = regex.Matches(sText);
				if (mColl.Count == 0)
					// nothing to convert
					return;

				StringBuilder result = new StringBuilder(sText);

				// Walks the matches from last to first, so each Remove/Insert only shifts text
				// after the matches still to be handled, and their Index values stay valid.
				for (int i = mColl.Count - 1; i >= 0 ; --i)
				{
					Match m = mColl[i];

					bool isMatched = false;  // the m should be in replacements

					if (m.Groups["match"].Success)
					{
						// check is there a "."
						if (m.Groups["dot"].Success)
						{
							// A following dot means the name qualifies another object, as in
							// DEV.ORDERS.
							isMatched = true;
						}
						// check if is there a "prev"
						else if (m.Groups["prev"].Success)
						{
							// A name with no dot is replaced only after the word SCHEMA, in any
							// case, e.g. "set schema DEV".
							switch (m.Groups["prev"].Value.ToLower().Trim())
							{
								case "schema":
									isMatched = true;
									break;
							}
						}

						if (isMatched)
						{ 
							// Quoted names are replaced only on an exact, case-sensitive match,
							// and the quotes around them stay in place: with source DEV, "DEV".T
							// becomes "PROD".T but "dev".T is kept.
							if (m.Groups["quot"].Success)
							{
								// m contains quote marks. Should be like SCHEMA."q3s12 2k<Schema>"
								// for TD and ASE should replace the source to target
								if (m.Groups["match"].Value == sSource)
								{
									result.Remove(m.Groups["match"].Index, m.Groups["match"].Length);
									result.Insert(m.Groups["match"].Index, sTarget);
								}
							}
							else
							{
								// m does not contain quote marks.
                                // for DB2 should quote the target if required (lower case) and replace source with it
                                // for others should replace the source to target 
								result.Remove(m.Groups["match"].Index, m.Groups["match"].Length);
								// For DB2 the target goes through QuoteNameDB2, so with target
								// Prod, DEV.T becomes "Prod".T, while target PROD stays bare.
								result.Insert(m.Groups["match"].Index, dbIdx == PlInterfaces.DBInd.DB2 ? QuoteNameDB2(sTarget) : sTarget);
							}
						} // isMatched

					} // match.Success

				} // for

				sText = result.ToString();

			} // ConvertSchemas

			/// <summary>
			/// Quote name if it is not quoted already and name contains not capital letters.
			/// Trim spaces in the end.
			/// </summary>
			/// <param name="sName">Name to quote.</param>
			/// <returns>Quoted name.</returns>
			public static string QuoteNameDB2(string sName)
			{
				// Null gives an empty string.
				if (sName == null)
					return string.Empty;

				// Check wheter name contains any lower case letters.
				bool lower = false;
				// A single lower-case letter is enough to force quoting.
				for (int i = 0; i < sName.Length; ++i)
				{
					if (!char.IsLower(sName, i))
						continue;

					lower = true;
					break;			
				}
				// Embedded double quotes are doubled and trailing spaces trimmed inside the
				// quotes: "Sales " becomes "\"Sales\"", while "SALES " becomes "SALES".
				return lower ? "\"" + sName.Replace("\"", "\"\"").TrimEnd() + "\"" : sName.TrimEnd();
			}

			//====================================================
			public string Name
			{
				get
				{
					// Recomputed from the type and both names on every read.
					return GenerateMaskName(ItemType, SourceName, TargetName);
				}
				set
				{
				}
			}
			#endregion
		}
		#endregion

		#region Class MasksOfSQLType
		/// <summary>
		/// Holds every mask of one SQL type and applies them to text with the manager's database
		/// kind.
		/// </summary>
		public class MasksOfSQLType
		{
			protected PlInterfaces.SQLObject m_sqlType;
			/// <summary>
			/// Each of these three tables holds every mask of this type, keyed by source name,
			/// target name and generated name respectively; Add keeps them in step.
			/// </summary>
			protected Hashtable m_htSource = new Hashtable();
			protected Hashtable m_htTarget = new Hashtable();
			protected Hashtable m_htMask = new Hashtable();

			//====================================================
			public MasksOfSQLType(PlInterfaces.SQLObject sqlType)
			{
				m_sqlType = sqlType;
			}

			#region IMaskable Members
			//====================================================
			public virtual void MaskText(ref string sText, bool Direction, PlInterfaces.DBInd dbIdx)
			{
				// Masks run in Hashtable enumeration order, which is unspecified; each mask sees
				// the text as the previous one left it.
				foreach(Mask sqlMask in m_htMask.Values)
				{
					sqlMask.MaskText(ref sText, Direction, dbIdx); 
				}
			}
			#endregion

			//====================================================
			public virtual void ConvertName(ref string sText, bool Direction, PlInterfaces.DBInd dbIdx)
			{
				foreach(Mask sqlMask in m_htMask.Values)
				{
					sqlMask.ConvertName(ref sText, Direction, dbIdx); 
				}
			}

			//====================================================
			public virtual Hashtable GetMasks()
			{
				return m_htMask;
			}

			//====================================================
			public virtual Hashtable GetSources(bool Direction)
			{
				// Direction false swaps the two tables, so lookups by "source" then search target
				// names.
				if(Direction) return m_htSource; else return m_htTarget;
			}
			//====================================================
			public virtual Hashtable GetTargets(bool Direction)
			{
				if(Direction) return m_htTarget; else return m_htSource;
			}

			//====================================================
			public virtual void Add(string sSourceName, string sTargetName)
			{
				Mask sqlMask = new Mask(sSourceName, sTargetName, m_sqlType);

				// Hashtable.Add throws ArgumentException on a duplicate key, so within one type a
				// source name, and likewise a target name, can belong to only one mask; string
				// keys compare case-sensitively here.
				m_htSource.Add(sSourceName, sqlMask);
				m_htTarget.Add(sTargetName, sqlMask);
				m_htMask.Add(sqlMask.Name, sqlMask);
			}

			//====================================================
			public virtual string Get(PlInterfaces.MaskElement indInput, PlInterfaces.MaskElement indOutput, string sName, bool Direction)
			{
				// Same input and output element returns sName unchanged, even when no mask has
				// that name.
				if(indInput == indOutput) return sName;

				Mask sqlMask = null;

				// Example with mask A→B: Direction false, input Source, sName "B" looks in the
				// target table, finds the mask, and output Target then returns A.
				switch(indInput)
				{
					case PlInterfaces.MaskElement.Full:
						sqlMask = (Mask)m_htMask[sName];
						break;
					case PlInterfaces.MaskElement.Source:
						sqlMask = (Mask)GetSources(Direction)[sName];
						break;
					case PlInterfaces.MaskElement.Target:
						sqlMask = (Mask)GetTargets(Direction)[sName];
						break;
				}

				if(sqlMask != null)
				{
					switch(indOutput)
					{
						case PlInterfaces.MaskElement.Full:
							return sqlMask.Name;
						case PlInterfaces.MaskElement.Source:
							return sqlMask.GetSourceName(Direction);
						case PlInterfaces.MaskElement.Target:
							return sqlMask.GetTargetName(Direction);
					}
				}

				// Null when no mask matches or when the output element is not one of the three
				// handled cases.
				return null;
			}

			//====================================================
			public virtual IList GetMasksList()
			{
				// Each entry is a three-element list of source, target and type, the shape that
				// both SetMasksList methods read back.
				IList ilistMasks = new ArrayList();
				IList info;
				foreach(Mask m in m_htMask.Values)
				{
					info = new ArrayList();
					info.Add(m.SourceName);
					info.Add(m.TargetName);
					info.Add(m.ItemType);

					ilistMasks.Add(info);
				}
				return ilistMasks;
			}

			//====================================================
			public virtual void SetMasksList(IList ilistMasks)
			{
				// Existing masks are dropped first; an exception thrown later leaves only the
				// entries added before it.
				m_htSource.Clear();
				m_htTarget.Clear();
				m_htMask.Clear();

				if(ilistMasks != null)
				{
					for(int i = 0; i < ilistMasks.Count; i++)
					{
						if(!(ilistMasks[i] is IList))
							throw new ArgumentException("Wrong list format.", "ilistMasks");

						IList info = (IList)ilistMasks[i];

						if((info.Count < 2) || (info[0] == null) || (info[1] == null) || !(info[0] is string) || !(info[1] is string))
							throw new ArgumentException("Wrong list format.", "ilistMasks");

						// An entry without a third element, or with one that is not an SQLObject,
						// is taken as belonging to this type; an entry of another type is skipped.
						if( (info.Count <= 2) || !(info[2] is PlInterfaces.SQLObject) ||  ((PlInterfaces.SQLObject)info[2] == m_sqlType) )
							Add((string)((string)info[0]), (string)((string)info[1]));
					}
				}
			}
		}
		#endregion

		#region Members
		/// <summary>
		/// Database kind passed to every mask operation; for schema masks it switches on Sybase
		/// literal handling and DB2 quoting.
		/// </summary>
		private PlInterfaces.DBInd m_dbIdx;
		//                           PlInterfaces.SQLObject->MasksOfSQLType
		private Hashtable m_htMasksCollection = new Hashtable();
		#endregion
		
		#region ICNSMasksManager Members
		//====================================================
		public CNSMasksManager(PlInterfaces.DBInd dbIdx)
		{
			m_dbIdx = dbIdx;
		}

		//====================================================
		public virtual void Add(string sSourceName, string sTargetName, PlInterfaces.SQLObject sqlType)
		{
			// Creates the per-type container the first time a type is used.
			if(!m_htMasksCollection.Contains(sqlType))
			{
				m_htMasksCollection.Add(sqlType, new MasksOfSQLType(sqlType));
			}
			MasksOfSQLType MSQLType = (MasksOfSQLType)m_htMasksCollection[sqlType];

			MSQLType.Add(sSourceName, sTargetName);
		}

		//====================================================
		public virtual string Get(PlInterfaces.MaskElement indInput, PlInterfaces.MaskElement indOutput, string sName, PlInterfaces.SQLObject sqlType, bool Direction)
		{
			// Unknown types return null without any lookup.
			if (!m_htMasksCollection.Contains(sqlType)) return null;
			return ((MasksOfSQLType)m_htMasksCollection[sqlType]).Get(indInput, indOutput, sName, Direction);
		}

		//====================================================
		public virtual void MaskText(ref string sText, bool Direction)
		{
			// Applies the masks of every type, type by type in Hashtable order.
			foreach(MasksOfSQLType MSQLType in m_htMasksCollection.Values)
			{
				MSQLType.MaskText(ref sText, Direction, m_dbIdx);
			}
		}

		//====================================================
		public virtual void MaskText(ref string sText, bool Direction, PlInterfaces.SQLObject sqlType)
		{
			// The Hashtable indexer returns null for a missing key, so an unknown type leaves the
			// text unchanged.
			MasksOfSQLType MSQLType = (MasksOfSQLType)m_htMasksCollection[sqlType];
			if(MSQLType != null)
				MSQLType.MaskText(ref sText, Direction, m_dbIdx);
		}

		//====================================================
		public virtual void ConvertName(ref string sText, bool Direction, PlInterfaces.SQLObject sqlType)
		{
			MasksOfSQLType MSQLType = (MasksOfSQLType)m_htMasksCollection[sqlType];
			if(MSQLType != null)
			MSQLType.ConvertName(ref sText, Direction, m_dbIdx);
		}

		//====================================================
		public IList GetMasksList()
		{
			ArrayList alistMasks = new ArrayList();
			foreach(MasksOfSQLType MSQLType in m_htMasksCollection.Values)
			{
				alistMasks.AddRange(MSQLType.GetMasksList());
			}
			return alistMasks;
		}

		//====================================================
		public IList GetMasksList(PlInterfaces.SQLObject sqlType)
		{
			// Unlike MaskText, there is no check for an unknown type here, so call it only for a
			// type that already has masks.
			return ((MasksOfSQLType)m_htMasksCollection[sqlType]).GetMasksList();
		}

		//====================================================
		public void SetMasksList(IList ilistMasks)
		{
			// All types are dropped first; every entry here must carry its type as a third
			// element.
			m_htMasksCollection.Clear();
			if(ilistMasks != null)
			{
				for(int i = 0; i < ilistMasks.Count; i++)
				{
					if(!(ilistMasks[i] is IList))
						throw new ArgumentException("Wrong list format.", "ilistMasks");

					IList info = (IList)ilistMasks[i];

					if((info.Count < 3) || (info[0] == null) || (info[1] == null) || (info[2] == null) || !(info[0] is string) || !(info[1] is string) || !(info[2] is PlInterfaces.SQLObject))
						throw new ArgumentException("Wrong list format.", "ilistMasks");

					Add((string)((string)info[0]), (string)((string)info[1]), (PlInterfaces.SQLObject)info[2]);
				}
			}
		}

		//====================================================
		public void SetMasksList(IList ilistMasks, PlInterfaces.SQLObject sqlType)
		{
			// Only the given type is replaced: entries of other types are still validated but
			// ignored, and a null or empty list just removes the type.
			if(m_htMasksCollection.ContainsKey(sqlType))
			{
				m_htMasksCollection.Remove(sqlType);
			}
			if(ilistMasks != null)
			{
				for(int i = 0; i < ilistMasks.Count; i++)
				{
					if(!(ilistMasks[i] is IList))
						throw new ArgumentException("Wrong list format.", "ilistMasks");

					IList info = (IList)ilistMasks[i];

					if((info.Count < 3) || (info[0] == null) || (info[1] == null) || (info[2] == null) || !(info[0] is string) || !(info[1] is string) || !(info[2] is PlInterfaces.SQLObject))
						throw new ArgumentException("Wrong list format.", "ilistMasks");

					if((PlInterfaces.SQLObject)info[2] == sqlType)
						Add((string)((string)info[0]), (string)((string)info[1]), (PlInterfaces.SQLObject)info[2]);
				}
			}
		}

		#endregion

	}
}
