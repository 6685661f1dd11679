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
				// Interning makes repeated base, type and schema strings share one instance.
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
				string text = this.BaseTrl;
				// If there is no "://", IndexOf gives -1 and the start becomes 2, not 0.
				int num = text.IndexOf("://") + 3;
				int num2 = text.IndexOf('/', num);
				string result;
				if (num2 < 0)
				{
					result = TrlParser.Decode(text.Substring(num));
				}
				else
				{
					result = TrlParser.Decode(text.Substring(num, num2 - num));
				}
				return result;
			}
		}

		public string Path
		{
			get
			{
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
				// Splitting the rest "/T/S/O/X" gives ["", T, S, O, X]; index 0 is the empty piece
				// before the leading slash.
				string[] array = value.Substring(this.BaseTrl.Length).Split(new char[]
				{
					'/'
				});
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = TrlParser.Decode(array[i]);
				}
				if (array.Length > 4)
				{
					this.extra = new string[array.Length - 4];
					for (int j = 0; j < this.extra.Length; j++)
					{
						this.extra[j] = array[j + 4];
					}
				}
				else
				{
					this.extra = null;
				}
				if (array.Length > 3)
				{
					this.databaseObject = array[3];
				}
				else
				{
					this.databaseObject = null;
				}
				if (array.Length > 2)
				{
					this.schema = array[2];
				}
				else
				{
					this.schema = null;
				}
				// An empty type segment, as after a trailing "/", is treated as absent.
				if (array.Length > 1 && array[1].Length > 0)
				{
					this.type = array[1];
				}
				else
				{
					this.type = null;
				}
			}
		}

		public static string GetPath(string trl)
		{
			int num = trl.IndexOf("://") + 3;
			num = trl.IndexOf('/', num);
			string result;
			if (num < 0)
			{
				result = null;
			}
			else
			{
				string text = trl.Substring(num);
				// For file locators the leading slash is stripped (an absolute path keeps its own)
				// and the path is decoded. Otherwise "/C:..." loses its slash so that a drive path is left.
				if (TrlParser.GetScheme(trl) == "file" && text.Length > 1)
				{
					result = TrlParser.Decode(text.Substring(1));
				}
				else if (TrlParser.testFile.IsMatch(text))
				{
					result = text.Substring(1);
				}
				else
				{
					result = text;
				}
			}
			return result;
		}

		public static string GetPath(ITrl trl)
		{
			return trl.Parser.Path;
		}

		static Regex testFile = new Regex("^/[a-z]\\:", RegexOptions.IgnoreCase);

		public static string GetBaseTrl(string trl)
		{
			int num = trl.IndexOf("://") + 3;
			num = trl.IndexOf('/', num);
			string result;
			if (num < 0)
			{
				result = trl;
			}
			else
			{
				result = trl.Substring(0, num);
			}
			return result;
		}

		public static string GetBaseTrl(ITrl trl)
		{
			return trl.Parser.BaseTrl;
		}

		public static string GetScheme(string trl)
		{
			int num = trl.IndexOf("://");
			return trl.Substring(0, num);
		}

		public static string GetScheme(ITrl trl)
		{
			return trl.Parser.Scheme;
		}

		public static bool SameDatabase(ITrl trl1, ITrl trl2)
		{
			return TrlParser.GetBaseTrl(trl1) == TrlParser.GetBaseTrl(trl2);
		}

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
			this.BaseTrl = trl.Parser.BaseTrl;
			this.type = trl.Parser.Type;
			this.schema = trl.Parser.Schema;
			this.databaseObject = trl.Parser.DatabaseObject;
			if (trl.Parser.Extra != null)
			{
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

		/// <summary>
		/// Reserved characters become "§" escapes before URL encoding, so an encoded part never
		/// holds a raw "/" that would split it. For example, "a/b" becomes "a§sb" and then
		/// "a%c2%a7sb". Null encodes to an empty string.
		/// </summary>
		public static string Encode(object obj)
		{
			string result;
			if (obj == null)
			{
				result = string.Empty;
			}
			else
			{
				string text = obj as string;
				if (text == null)
				{
					text = obj.ToString();
				}
				int num = text.IndexOfAny(TrlParser.encodeChars);
				if (num < 0)
				{
					result = HttpUtility.UrlEncode(text);
				}
				else
				{
					StringBuilder stringBuilder = new StringBuilder();
					int num2 = 0;
					while (num >= 0)
					{
						stringBuilder.Append(text, num2, num - num2);
						char c = text[num];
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
						num2 = num + 1;
						num = text.IndexOfAny(TrlParser.encodeChars, num2);
					}
					if (num2 < text.Length)
					{
						stringBuilder.Append(text, num2, text.Length - num2);
					}
					result = HttpUtility.UrlEncode(stringBuilder.ToString());
				}
			}
			return result;
		}

		public static string Decode(string str)
		{
			string text = HttpUtility.UrlDecode(str);
			int num = text.IndexOf('§');
			string result;
			if (num < 0)
			{
				result = text;
			}
			else
			{
				StringBuilder stringBuilder = new StringBuilder();
				int num2 = 0;
				while (num >= 0)
				{
					stringBuilder.Append(text, num2, num - num2);
					// A "§" at the very end of the text throws here. An unknown letter after "§"
					// drops both characters.
					char c = text[num + 1];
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
					num2 = num + 2;
					num = text.IndexOf('§', num2);
				}
				if (num2 < text.Length)
				{
					stringBuilder.Append(text, num2, text.Length - num2);
				}
				result = stringBuilder.ToString();
			}
			return result;
		}
	}
}
