using System; 
using System.IO; 
using System.Collections; 
using System.Collections.Generic;
using System.Collections.Specialized; 
using System.Text.RegularExpressions; 

namespace Quest.Toad.Util
{
    /// <summary>
    /// Parses switches of the form -name, --name or /name, with an optional value after '=' or ':'.
    /// Other tokens are stored as file0, file1 and so on.
    /// </summary>
    public sealed class CommandLineArguments
    {
        private int fileCnt;
        private StringDictionary parameters;
        private string[] arguments;
        public CommandLineArguments(string Args)
        {
            ArrayList args = new ArrayList();

            // This pattern breaks apart a command line string,
            // splitting by whitespace unless it's quoted.
            Regex rx = new Regex(
                @"\s*((?:""[^""]*"")|(?:'[^']*')|(?:[^\s]+))");

            foreach (Match match in rx.Matches(Args))
            {
                if (match.Success)
                {
                    args.Add(match.Groups[1].Value);
                }
            }

            Setup((string[])args.ToArray(typeof(string)));
        }

        public CommandLineArguments(string[] Args)
        {
            Setup(Args);
        }

        private void Setup(string[] args)
        {
            arguments = args;
            parameters = new StringDictionary();

            /// This regular expression pattern matches arguments starting with 
            /// one or two hyphens or a slash, followed by a name up until an 
            /// optional equal sign or colon which is then followed by any number of 
            /// characters. 
            Regex regex = new Regex(@"^(?:(?:--?)|\/)([^=]+)(?:[=:](.*))?",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            /// Additional speed... this just trims off quotes once rather than 
            /// calling string.Trim() twice then ignoring the return 
            Regex quoting = new Regex(@"^['""]?(.*?)['""]?$",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
            foreach (string arg in arguments)
            {
                Match m = regex.Match(arg);
                if (m.Success)
                {
                    // For an inline value, the first occurrence of a name wins.
                    if (m.Groups[2].Value.Length > 0)
                    {
                        if (!parameters.ContainsKey(m.Groups[1].Value))
                            parameters.Add(m.Groups[1].Value, quoting.Replace(m.Groups[2].Value, "$1"));
                    }
                    else
                    {
                        // A bare switch, even one that follows another, is recorded under its own name.
                        addParamWithNoValue(m.Groups[1].Value);
                    }
                }
                else
                {
                    addParamWithNoValue(arg);
                }
            }
        }

        private void addParamWithNoValue(string param)
        {
            // A token that appears as-is in the argument list (not a switch name), or names an
            // existing file, is stored as a file entry.
            if (File.Exists(param) || Array.IndexOf(arguments, param) >= 0)
            {
                parameters.Add("file" + fileCnt.ToString(), param);
                fileCnt++;
            }
            else
            {
                if (!parameters.ContainsKey(param))
                {
                    parameters.Add(param, "true");
                }
            }
        }
        public String this[string Param]
        {
            get
            {
                return (parameters[Param]);
            }
        }


        public StringDictionary Parameters
        {
            get
            {
                return parameters;
            }
        }

        public List<string> Files
        {
            get
            {
                List<string> retVal = new List<string>();
                foreach (System.Collections.DictionaryEntry d in parameters)
                {
                    string sKey = d.Key.ToString();
                    // A key must be longer than four characters, so a literal key "file" is
                    // skipped.
                    if (sKey.Length > 4)
                    {
                        if (sKey.Substring(0, 4) == "file")
                        {
                            retVal.Add(d.Value.ToString());
                        }
                    }
                }

                return retVal;
            }
        }

        public string[] GetArguments()
        {
            return arguments;
        }

    }
}
