/*
 * Models a database column data type as one template chosen from a list of prototypes, plus a
 * length (or precision) and a scale, and converts it to and from strings such as "NUMBER(10,2)".
 * Parsing runs through parseFromStr, which picks a matching template and reads the digits of the
 * parenthesized suffix into a new instance; the setters then copy that instance's values. Length
 * and Scale are clamped against the current template's min, max and mandatory flags on both read
 * and write, with -1 meaning absent. The prototypes list must be non-empty, and ToString and
 * CompareTo both use the string form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Util;

namespace Quest.Toad.Grid
{
	public sealed class DbDataTypeClass : IComparable
	{
		#region Constants

			/// <summary>
			/// Recognizes templates whose name ends in "(MAX)" and suffixes that equal "(MAX)".
			/// </summary>
			private const string SqlKeyWord_MAX = "MAX";

		#endregion

		#region Fields

			/// <summary>
			/// Holds the caller's list reference rather than a copy, so the PrototypesList setter's
			/// Clear/Add changes are visible to everyone else holding the same list.
			/// </summary>
			private List				<DbDataTypeTemplate>		_prototypesList;
			private DbDataTypeTemplate								_prototype;
			private int												_length;
			private int												_scale;

		#endregion

		#region Constructors and destructors

			/// <summary>
			/// _prototype must be assigned before Length and Scale, because their validators read
			/// Prototype and would throw on null.
			/// </summary>
			public DbDataTypeClass(List <DbDataTypeTemplate> prototypesList, DbDataTypeTemplate prototype)
			{
				_prototypesList = prototypesList;
				protypesListTest();
				_prototype = prototype;
				Length = Prototype.LengthOrPrecisionDefault;
				Scale = Prototype.ScaleDefault;
			}

			/// <summary>
			/// Uses the first template in the list, with that template's default length and scale.
			/// </summary>
			public DbDataTypeClass(List <DbDataTypeTemplate> prototypesList)
			{
				_prototypesList = prototypesList;
				protypesListTest();
				_prototype = prototypesList[0];
				Length = Prototype.LengthOrPrecisionDefault;
				Scale = Prototype.ScaleDefault;
			}

			/// <summary>
			/// Starts from the first template's defaults. If datatypeStr does not parse, the object
			/// stays on the first template.
			/// </summary>
			public DbDataTypeClass(List <DbDataTypeTemplate> prototypesList, string datatypeStr)
			{
				_prototypesList = prototypesList;
				protypesListTest();
				_prototype = prototypesList[0];
				Length = Prototype.LengthOrPrecisionDefault;
				Scale = Prototype.ScaleDefault;
				DatatypeStr = datatypeStr;
			}

		#endregion

		#region Properties

			public			string							DatatypeStr
			{
				get															{return toStringMethod();}
				// A string that does not parse is ignored silently, and the current values are
				// kept.
				set
				{
					DbDataTypeClass parsedDbDataTypeClassObj = parseFromStr(value);
					if(parsedDbDataTypeClassObj != null)
					{
						_prototype = parsedDbDataTypeClassObj.Prototype;
						Length = parsedDbDataTypeClassObj.Length;
						Scale = parsedDbDataTypeClassObj.Scale;
					}
				}
			}

			public			string							LengthStr
			{																								// Access only
				get															{return toStringPart2();}
			}

			public			string							DatatypeNameOnly
			{
				get															{return Prototype.TypeName;}
				// Switches templates only when the parsed name differs, and then resets length and
				// scale to the new template's defaults; any length in the string is ignored. For
				// example, setting "VARCHAR(10)" on VARCHAR(50) leaves 50.
				set
				{
					DbDataTypeClass parsedDbDataTypeClassObj = parseFromStr(value);
					if(parsedDbDataTypeClassObj != null)
					{
						if( Prototype.TypeName != parsedDbDataTypeClassObj.Prototype.TypeName )
						{
							_prototype = parsedDbDataTypeClassObj.Prototype;
							Length = Prototype.LengthOrPrecisionDefault;
							Scale = Prototype.ScaleDefault;
						}
					}
				}
			}

			public			DbDataTypeTemplate				Prototype
			{
				get															{return _prototype;}
			}

			public			List<DbDataTypeTemplate>		PrototypesList
			{
				get															{return _prototypesList;}
				// When the list changes, the stored list is refilled in place rather than
				// replaced.
				set{ 
					if(_prototypesList == null)
					{
						_prototypesList = value;
					}
					else if (_prototypesList != value)
					{
						_prototypesList.Clear();
						foreach (DbDataTypeTemplate dbDataTypeTemplate in value)
						{
							_prototypesList.Add(dbDataTypeTemplate);
						}
					}
				}
			}

			/// <summary>
			/// Length and Precision share _length. The getter clamps again because _prototype can
			/// change without the stored value being revalidated.
			/// </summary>
			public			int								Length
			{
				get															{return validateLength(_length);}
				set															{        _length = validateLength(value);}
			}

			public			int								Precision
			{
				get															{return validateLength(_length);}
				set															{        _length = validateLength(value);}
			}

			public			int								Scale
			{
				get															{return validateScale(_scale);}
				set															{        _scale  = validateScale(value);}
			}

		#endregion

		#region Methods

			/// <summary>
			/// Rejects a null or empty list, since every constructor needs a first or chosen
			/// template.
			/// </summary>
			private			void			protypesListTest()
			{
				if(_prototypesList == null || _prototypesList.Count < 1)
				{
					throw new Exception("Empty prototypes list");
				}
			}

			/// <summary>
			/// Example with min 1, max 4000: mandatory turns 0 into 1, while optional turns 0 into
			/// -1; 5000 becomes 4000. A template with no length always yields -1.
			/// </summary>
			private			int				validateLength(int length)
			{
				if(Prototype.LengthOrPrecision)
				{
					if(length < Prototype.LengthOrPrecisionMin)
					{
						if(Prototype.LengthOrPrecisionIsMandatory)
						{
							return Prototype.LengthOrPrecisionMin;
						}
						else
						{
							return -1;
						}
					}
					else if(length > Prototype.LengthOrPrecisionMax)
					{
						return Prototype.LengthOrPrecisionMax;
					}
					else
					{
						return length;
					}
				}
				else
				{
					return -1;
				}
			}

			/// <summary>
			/// Applies the same clamping rules as validateLength, using the template's scale
			/// limits.
			/// </summary>
			private			int				validateScale(int scale)
			{
				if(Prototype.Scale)
				{
					if(scale < Prototype.ScaleMin)
					{
						if(Prototype.ScaleIsMandatory)
						{
							return Prototype.ScaleMin;
						}
						else
						{
							return -1;
						}
					}
					else if(scale > Prototype.ScaleMax)
					{
						return Prototype.ScaleMax;
					}
					else
					{
						return scale;
					}
				}
				else
				{
					return -1;
				}
			}

			private			string			toStringMethod()
			{
								return string.Format("{0}{1}", Prototype.TypeName, toStringPart2());
			}

			/// <summary>
			/// Emits "(L,S)" only when the template has both parts and each part is mandatory or
			/// set. Otherwise it falls back to "(L)", or to an empty string. For example, with
			/// length 10 and an optional scale of -1 the result is "(10)".
			/// </summary>
			private			string			toStringPart2()
			{
				string localStr = "";

				if(Prototype.LengthOrPrecision || Prototype.Scale)
				{
					if(Prototype.LengthOrPrecision && Prototype.Scale)
					{
						if(Prototype.LengthOrPrecisionIsMandatory || Length >= 0)
						{
							if(Prototype.ScaleIsMandatory ||Scale >= 0)
							{
								localStr = string.Format("({0},{1})", Length.ToString(), Scale.ToString());
							}
						}
					}
					if(localStr.Length == 0 && Prototype.LengthOrPrecision)
					{
						if(Prototype.LengthOrPrecisionIsMandatory || Length >= 0)
						{
							localStr = string.Format("({0})", Length.ToString());
						}
					}
				}

				return localStr;
			}

			private			int				CountCharOccurrence(string str, char ch)
			{
				int count = 0;

				foreach(char c in str.ToCharArray())
				{
					if(c == ch)
					{
						count++;
					}
				}

				return count;
			}

			/// <summary>
			/// Returns the text before the first comma, or the whole string when there is none.
			/// </summary>
			private			string			subpart1(string	str)
			{
				if(str.Contains(","))
				{
					return str.Substring(0, str.IndexOf(','));
				}
				else
				{
					return str;
				}
			}

			/// <summary>
			/// Returns the text from the last comma onward, comma included; copyOnlyDigit later
			/// strips it, so "10, 2" gives "2".
			/// </summary>
			private			string			subpart2(string	str)
			{
				if(str.Contains(","))
				{
					return str.Substring(str.LastIndexOf(','));
				}
				else
				{
					return str;
				}
			}

			/// <summary>
			/// Keeps only ASCII digits, so signs, spaces and dots are dropped; "-5" reads as 5.
			/// </summary>
			private			string			copyOnlyDigit(string str)
			{
				StringBuilder localStr = new StringBuilder();

				foreach(char c in str.ToCharArray())
				{
					if(c == '0' || c == '1' || c == '2' || c == '3' || c == '4' || c == '5' || c == '6' || c == '7' || c == '8' || c == '9')
					{
						localStr.Append(c);
					}
				}

				return localStr.ToString();
			}

			/// <summary>
			/// Tries three passes: an exact case-sensitive name match among templates without a
			/// length, then a case-insensitive one, then a prefix match with a parenthesized
			/// suffix. Returns null for null or empty input and when nothing matches.
			/// </summary>
			private			DbDataTypeClass	parseFromStr(string typeStr)
			{
				string suffix = "";
				DbDataTypeTemplate prototype = null;									// prototype is DataType without LengthStr
				DbDataTypeClass ret = null;

				if(String.IsNullOrEmpty(typeStr))
				{
					return ret;
				}

				foreach(DbDataTypeTemplate dt in PrototypesList)
				{
					if(!dt.LengthOrPrecision && string.Compare(typeStr, dt.TypeName, false) == 0)
					{
						prototype = dt;
						break;

					}
				}

				if(prototype == null)
				{
					foreach(DbDataTypeTemplate dbDataTypeTemplate in PrototypesList)
					{
						if(!dbDataTypeTemplate.LengthOrPrecision && string.Compare(typeStr, dbDataTypeTemplate.TypeName, true) == 0)
						{
							prototype = dbDataTypeTemplate;
							break;
						}
					}
				}

				// For each template no longer than the input, compares the input prefix with the
				// template name, using the template's own case rule. A name ending in "(MAX)" is
				// cut at its last "("; for example "VARCHAR(MAX)" is compared on its first 7
				// characters. The rest, trimmed, becomes the suffix.
				if(prototype == null)
				{
					string maxType = "(" + SqlKeyWord_MAX + ")";
					int presumedPrototypeLengthenght = Int32.MinValue;
					string presumedPrototype = null;
					foreach(DbDataTypeTemplate dbDataTypeTemplate in PrototypesList)
					{
						if(typeStr.Length >= dbDataTypeTemplate.TypeName.Length)
						{
							presumedPrototypeLengthenght = TextUtils.RemoveAllWhiteSpaces (dbDataTypeTemplate.TypeName).EndsWith (maxType, StringComparison.OrdinalIgnoreCase) ? dbDataTypeTemplate.TypeName.LastIndexOf ("(", StringComparison.OrdinalIgnoreCase) : dbDataTypeTemplate.TypeName.Length;
							presumedPrototype = typeStr.Substring(0, presumedPrototypeLengthenght);
							suffix = typeStr.Substring(presumedPrototypeLengthenght).Trim();
							if(string.Compare(presumedPrototype, presumedPrototypeLengthenght == dbDataTypeTemplate.TypeName.Length ? dbDataTypeTemplate.TypeName : dbDataTypeTemplate.TypeName.Substring (0, presumedPrototypeLengthenght), dbDataTypeTemplate.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0)
							{
								// A template that takes a length matches its bare name and then
								// keeps its default length.
								if(dbDataTypeTemplate.LengthOrPrecision && string.IsNullOrEmpty(suffix))
								{
									prototype = dbDataTypeTemplate;
									break;
								}

								// The suffix needs a leading "(" and exactly one "(" and one ")".
								// Templates without a length accept only "(MAX)", whitespace
								// ignored. Templates with a length need at least one digit in the
								// suffix.
								if(suffix.StartsWith("(") && CountCharOccurrence(suffix, '(') == 1 && CountCharOccurrence(suffix, ')') == 1)
								{
									if(!dbDataTypeTemplate.LengthOrPrecision)
									{
										if(string.Compare(TextUtils.RemoveAllWhiteSpaces(suffix), maxType, StringComparison.OrdinalIgnoreCase) != 0)
										{
											suffix = string.Empty;
											continue;
										}

										suffix = string.Empty;
										prototype = dbDataTypeTemplate;
										break;
									}

									// This break leaves only the character loop; the check below
									// ends the template loop.
									foreach(char ch in suffix.ToCharArray())
									{
										if(Char.IsDigit(ch))
										{
											prototype = dbDataTypeTemplate;
											break;
										}
									}

									if(prototype != null)
									{
										break;
									}
								}
							}

							// Clears the suffix after a candidate fails, so a later match or a
							// null result never carries a stale suffix.
							suffix = string.Empty;
						}
					}
				}

				// Fills in the numbers over the template defaults. For example, "NUMBER(10,2)"
				// yields the suffix "10,2", so Length is 10 and Scale is 2, each clamped by its
				// setter. Digits that fail to parse, overflow included, leave the defaults.
				if (prototype != null)
				{
					ret = new DbDataTypeClass(PrototypesList, prototype);
					if(!string.IsNullOrEmpty(suffix))
						{
							if(suffix.StartsWith("("))
							{
								suffix = suffix.Substring(1);
							}
							if(suffix.EndsWith(")"))
							{
								suffix = suffix.Substring(0, suffix.Length - 1);
							}

							if(suffix.Contains(","))
							{
								string val1 = copyOnlyDigit(subpart1(suffix));
								string val2 = copyOnlyDigit(subpart2(suffix));

								int iVal1 = -1;
								int iVal2 = -1;

								bool fl1 = Int32.TryParse(val1, out iVal1);
								bool fl2 = Int32.TryParse(val2, out iVal2);

								if(fl1)
								{
									ret.Length = iVal1;
								}

								if(fl2)
								{
									ret.Scale = iVal2;
								}
							}
							else
							{
								string val = copyOnlyDigit(suffix);
								int iVal = -1;

								bool fl1 = Int32.TryParse(val, out iVal);

								if(fl1)
								{
									ret.Length = iVal;
								}
							}
						}
				}

				// For example, "(3,5)" ends with Scale 3.
				if(ret != null && ret.Scale > ret.Precision)
				{
					ret.Scale = ret.Precision; // Looks like Precision = 0, but Scale > 0. It is imposible to store
				}
				return ret;
			}

			/// <summary>
			/// Parses into a throwaway instance, so this object is left unchanged.
			/// </summary>
			public			bool			TestTypeString(string typeStr)
			{
				if(parseFromStr(typeStr) == null)
				{
					return false;
				}
				return true;
			}

			public override string	ToString()
			{
				return toStringMethod();
			}

			/// <summary>
			/// Orders by the formatted type string using culture-sensitive comparison; a null
			/// argument throws.
			/// </summary>
			public			int				CompareTo(object o)
			{
				return string.Compare(ToString(), o.ToString());
			}

		#endregion
	}
}
