using System;
using System.Text;
using System.Globalization;

using Quest.Toad.Trl;

namespace Quest.Toad.MySQL
{
  /// <summary>
  /// Parses MySQL TRL
  /// </summary>
  public sealed class MySQLTrlParser : TrlParser
  {
    public const string SCHEME_TYPE = "mysql";
    
    /// <summary>
    /// Gets or sets the base TRL (scheme, user, host and port)
    /// </summary>
    public override string BaseTrl
    {
      get
      {
        StringBuilder trl = new StringBuilder();
        // A null scheme falls back to SCHEME_TYPE.
        trl.AppendFormat(CultureInfo.InvariantCulture, "{0}://{1}@{2}", scheme ?? SCHEME_TYPE, Encode(user), Encode(host));
        if (port >= 0)
        {
          trl.Append(":");
          trl.Append(port);
        }
        return trl.ToString();
      }
      set
      {
        Uri trl = new Uri(value);
        this.scheme = trl.Scheme;
        this.host = Decode(trl.Host);
        // Uri reports -1 when no port is given and the scheme has no known default, so the getter
        // then leaves the port out.
        this.port = trl.Port;
        // Anything after the first colon in the user info is dropped, keeping only the user name.
        int idx = trl.UserInfo.IndexOf(':');
        if (idx >= 0)
        {
          this.user = Decode(trl.UserInfo.Substring(0, idx));
        } else
        {
          this.user = Decode(trl.UserInfo);
        }
      }
    }
    
    private string host;

    /// <summary>
    /// Gets or sets database host
    /// </summary>
    public string Host
    {
      get
      {
        return host;
      }
      set
      {
        host = value;
      }
    }

    private int port;

    /// <summary>
    /// Gets or sets database port
    /// </summary>
    public int Port
    {
      get
      {
        return port;
      }
      set
      {
        port = value;
      }
    }

    private string user;

    /// <summary>
    /// Gets or sets username
    /// </summary>
    public string User
    {
      get
      {
        return user;
      }
      set
      {
        user = value;
      }
    }

    private string scheme;
    public string Scheme
    {
      get
      {
        return scheme;
      }
      set
      {
        scheme = value;
      }
    }
    public MySQLTrlParser(Toad.Trl.ITrl trl)
      : base(trl)
    { }

    public MySQLTrlParser(string trl)
      : base(trl)
    { }

    public MySQLTrlParser()
    { }

    public static string Quote(string val)
    {
      // A leading backtick alone counts as already quoted; for example "t" becomes "`t`".
      if (val.StartsWith("`"))
      {
        return val;
      } else
      {
        return string.Format("`{0}`", val);
      }
    }

    public static string Unquote(string val)
    {
      // The length check leaves a lone "`" unchanged.
      if (val.StartsWith("`") && val.EndsWith("`") && val.Length >= 2)
      {
        return val.Substring(1, val.Length - 2);
      } else
      {
        return val;
      }
    }
  }
}
