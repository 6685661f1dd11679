using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	public class TrlParser: ITrlParser
	{
		public virtual string BaseTrl
		{
			get
			{
				return this.baseTrl;
			}
			set
			{
				// Interned, so that parsers sharing a base hold one string instance for it.
				this.baseTrl = TrlParser.Intern(value);
			}
		}
		
		string baseTrl;

		public string Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = TrlParser.Intern(value);
			}
		}
		
		string type;

		public string Schema
		{
			get
			{
				return this.schema;
			}
			set
			{
				this.schema = TrlParser.Intern(value);
			}
		}
		
		string schema;

		public string DatabaseObject
		{
			get
			{
				return this.databaseObject;
			}
			set
			{
				this.databaseObject = value;
			}
		}
		
		string databaseObject;

		public string[] Extra
		{
			get
			{
				return this.extra;
			}
			set
			{
				this.extra = value;
			}
		}
		
		string[] extra;

		internal static string Intern(string value)
		{
			string result;
			if (value == null)
			{
				result = null;
			}
			else
			{
				result = string.Intern(value);
			}
			return result;
		}

		public string Scheme
		{
			get
			{
				return TrlParser.GetScheme(this.BaseTrl);
			}
		}

		public string HostPort
		{
			get
			{
				string baseTrl = this.BaseTrl;
				// The host part starts after "://" and runs to the next slash, or to the end when
				// the base has no path.
				int hostStart = baseTrl.IndexOf("://") + 3;
				int pathStart = baseTrl.IndexOf('/', hostStart);
				string result;
				if (pathStart < 0)
				{
					result = TrlParser.Decode(baseTrl.Substring(hostStart));
				}
				else
				{
					result = TrlParser.Decode(baseTrl.Substring(hostStart, pathStart - hostStart));
				}
				return result;
			}
		}

		public string Path
		{
			get
			{
				// Unlike ToString, the type is appended unencoded, and the result is "/" when type
				// is null.
				StringBuilder stringBuilder = new StringBuilder("/");
				if (this.type != null)
				{
					stringBuilder.Append(this.type);
					if (this.schema != null)
					{
						stringBuilder.Append('/');
						stringBuilder.Append(TrlParser.Encode(this.schema));
						if (this.databaseObject != null)
						{
							stringBuilder.Append('/');
							stringBuilder.Append(TrlParser.Encode(this.databaseObject));
							if (this.extra != null)
							{
								for (int i = 0; i < this.extra.Length; i++)
								{
									stringBuilder.Append('/');
									stringBuilder.Append(TrlParser.Encode(this.extra[i]));
								}
							}
						}
					}
				}
				return stringBuilder.ToString();
			}
		}
		
		public virtual string Trl
		{
			get
			{
				return ToString();
			}
			set
			{
				this.BaseTrl = TrlParser.GetBaseTrl(value);
				// The remainder after the base begins with '/', so segment 0 is empty and the
				// parts start at index 1; "/tables/HR/EMP/cols" gives type "tables", schema "HR",
				// object "EMP" and extra ["cols"].
				string[] segments = value.Substring(this.BaseTrl.Length).Split(new char[]
				{
					'/'
				});
				for (int i = 0; i < segments.Length; i++)
				{
					segments[i] = TrlParser.Decode(segments[i]);
				}
				if (segments.Length > 4)
				{
					this.extra = new string[segments.Length - 4];
					for (int j = 0; j < this.extra.Length; j++)
					{
						this.extra[j] = segments[j + 4];
					}
				}
				else
				{
					this.extra = null;
				}
				if (segments.Length > 3)
				{
					this.databaseObject = segments[3];
				}
				else
				{
					this.databaseObject = null;
				}
				if (segments.Length > 2)
				{
					this.schema = segments[2];
				}
				else
				{
					this.schema = null;
				}
				// An empty type segment, as left by a trailing slash, counts as no type.
				if (segments.Length > 1 && segments[1].Length > 0)
				{
					this.type = segments[1];
				}
				else
				{
					this.type = null;
				}
			}
		}

		public static string GetPath(string trl)
		{
			int pathStart = trl.IndexOf("://") + 3;
			pathStart = trl.IndexOf('/', pathStart);
			string result;
			// A locator with no slash after the host has no path and yields null.
			if (pathStart < 0)
			{
				result = null;
			}
			else
			{
				string path = trl.Substring(pathStart);
				// For file locators the leading slash is stripped (an absolute path keeps its own)
				// and the path is decoded. Otherwise "/C:..." loses its slash so that a drive path is left.
				if (TrlParser.GetScheme(trl) == "file" && path.Length > 1)
				{
					result = TrlParser.Decode(path.Substring(1));
				}
				else if (TrlParser.testFile.IsMatch(path))
				{
					result = path.Substring(1);
				}
				else
				{
					result = path;
				}
			}
			return result;
		}

		public static string GetPath(ITrl trl)
		{
			return trl.Parser.Path;
		}

		/// <summary>
		/// Matches a slash, one letter and a colon at the start, in any case, such as "/c:".
		/// </summary>
		static Regex testFile = new Regex("^/[a-z]\\:", RegexOptions.IgnoreCase);

		public static string GetBaseTrl(string trl)
		{
			int pathStart = trl.IndexOf("://") + 3;
			pathStart = trl.IndexOf('/', pathStart);
			string result;
			if (pathStart < 0)
			{
				result = trl;
			}
			else
			{
				result = trl.Substring(0, pathStart);
			}
			return result;
		}

		public static string GetBaseTrl(ITrl trl)
		{
			return trl.Parser.BaseTrl;
		}

		public static string GetScheme(string trl)
		{
			// Requires "://" in the string; without it IndexOf returns -1 and Substring throws.
			int schemeEnd = trl.IndexOf("://");
			return trl.Substring(0, schemeEnd);
		}

		public static string GetScheme(ITrl trl)
		{
			return trl.Parser.Scheme;
		}

		public static bool SameDatabase(ITrl trl1, ITrl trl2)
		{
			// Locators count as the same database only when their bases are equal as exact,
			// case-sensitive strings.
			return TrlParser.GetBaseTrl(trl1) == TrlParser.GetBaseTrl(trl2);
		}

		/// <summary>
		/// Each character here has a two-character § escape in Encode and Decode; '§' itself is
		/// listed so that a literal § survives a round trip.
		/// </summary>
		static char[] encodeChars = new char[]
		{
			':',
			'/',
			'\\',
			'@',
			'?',
			'&',
			'§',
			'='
		};

		public TrlParser(ITrl trl)
		{
			// BaseTrl goes through the interning setter, while the other fields are copied as they
			// are.
			this.BaseTrl = trl.Parser.BaseTrl;
			this.type = trl.Parser.Type;
			this.schema = trl.Parser.Schema;
			this.databaseObject = trl.Parser.DatabaseObject;
			if (trl.Parser.Extra != null)
			{
				// The extra array is cloned so that later changes to one parser's extras do not
				// show in the other.
				this.extra = (string[])trl.Parser.Extra.Clone();
			}
		}

		public TrlParser(string trl)
		{
			this.Trl = trl;
		}

		public TrlParser()
		{
		}

		/// <summary>
		/// Create a new trl with the same scheme and database but with different parameters
		/// </summary>
		public ITrl CreateTrl()
		{
			return TrlScheme.CreateTrl(this.Trl);
		}

		/// <summary>
		/// Create a new trl with the same scheme and database but with different parameters based on a live connection
		/// </summary>
		public ITrl CreateTrl(IConnection conn)
		{
			return TrlScheme.CreateTrl(this.Trl, conn);
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			string text = this.BaseTrl;
			stringBuilder.Append(text);
			// A '/' separator is added unless the base already ends with one; a base ending in
			// "://" still gets one, since that slash belongs to the scheme.
			if (text.EndsWith("/") == false || text.EndsWith("://"))
			{
				stringBuilder.Append('/');
			}
			if (this.type != null)
			{
				stringBuilder.Append(TrlParser.Encode(this.type));
				if (this.schema != null)
				{
					stringBuilder.Append('/');
					stringBuilder.Append(TrlParser.Encode(this.schema));
					if (this.databaseObject != null)
					{
						stringBuilder.Append('/');
						stringBuilder.Append(TrlParser.Encode(this.databaseObject));
						if (this.extra != null)
						{
							for (int i = 0; i < this.extra.Length; i++)
							{
								stringBuilder.Append('/');
								stringBuilder.Append(TrlParser.Encode(this.extra[i]));
							}
						}
					}
				}
			}
			return stringBuilder.ToString();
		}

		public static string Encode(object obj)
		{
			string result;
			if (obj == null)
			{
				// Null encodes to an empty string, which Decode turns back into an empty string
				// rather than null.
				result = string.Empty;
			}
			else
			{
				string text = obj as string;
				if (text == null)
				{
					text = obj.ToString();
				}
				// When no reserved character is present, the text is only URL-encoded.
				int specialIndex = text.IndexOfAny(TrlParser.encodeChars);
				if (specialIndex < 0)
				{
					result = HttpUtility.UrlEncode(text);
				}
				else
				{
					StringBuilder stringBuilder = new StringBuilder();
					int copyStart = 0;
					while (specialIndex >= 0)
					{
						// Copies the run of ordinary characters that comes before the reserved
						// one.
						stringBuilder.Append(text, copyStart, specialIndex - copyStart);
						char c = text[specialIndex];
						switch (c)
						{
						case ':':
							stringBuilder.Append("§c");
							break;
						case '/':
							stringBuilder.Append("§s");
							break;
						case '\\':
							stringBuilder.Append("§b");
							break;
						case '@':
							stringBuilder.Append("§a");
							break;
						case '?':
							stringBuilder.Append("§q");
							break;
						case '&':
							stringBuilder.Append("§m");
							break;
						case '§':
							stringBuilder.Append("§p");
							break;
						case '=':
							stringBuilder.Append("§e");
							break;
						}
						copyStart = specialIndex + 1;
						specialIndex = text.IndexOfAny(TrlParser.encodeChars, copyStart);
					}
					if (copyStart < text.Length)
					{
						stringBuilder.Append(text, copyStart, text.Length - copyStart);
					}
					// URL encoding runs after the § escapes, so the § itself ends up
					// percent-encoded; "a:b" becomes "a§cb" and then the URL-encoded form of that.
					result = HttpUtility.UrlEncode(stringBuilder.ToString());
				}
			}
			return result;
		}

		public static string Decode(string str)
		{
			// Reverses Encode in the opposite order: URL decoding restores the § escapes, which
			// are then mapped back to their characters.
			string text = HttpUtility.UrlDecode(str);
			int escapeIndex = text.IndexOf('§');
			string result;
			if (escapeIndex < 0)
			{
				result = text;
			}
			else
			{
				StringBuilder stringBuilder = new StringBuilder();
				int copyStart = 0;
				while (escapeIndex >= 0)
				{
					stringBuilder.Append(text, copyStart, escapeIndex - copyStart);
					char c = text[escapeIndex + 1];
					switch (c)
					{
					case 'c':
						stringBuilder.Append(':');
						break;
					case 's':
						stringBuilder.Append('/');
						break;
					case 'b':
						stringBuilder.Append('\\');
						break;
					case 'a':
						stringBuilder.Append('@');
						break;
					case 'q':
						stringBuilder.Append('?');
						break;
					case 'm':
						stringBuilder.Append('&');
						break;
					case 'p':
						stringBuilder.Append('§');
						break;
					case 'e':
						stringBuilder.Append('=');
						break;
					}
					// Skips the § and its letter; a letter with no case above is dropped together
					// with its §.
					copyStart = escapeIndex + 2;
					escapeIndex = text.IndexOf('§', copyStart);
				}
				if (copyStart < text.Length)
				{
					stringBuilder.Append(text, copyStart, text.Length - copyStart);
				}
				result = stringBuilder.ToString();
			}
			return result;
		}
	}
}
