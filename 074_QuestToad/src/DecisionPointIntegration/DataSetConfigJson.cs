/*
 * Describes a data set's settings as plain objects. A base class holds the column list, a nested
 * column type holds the name, data type and expression used for schema info, and a CSV variant
 * adds file, password, delimiter, quoting and header options.
 */
using System.Collections.Generic;

namespace Quest.Toad.DecisionPointIntegration
{
	public abstract class DataSetConfigJson 
	{
		public List<DataSetColumn> Columns { get; set; }

		/// <summary>
		/// The base is abstract and its constructor is protected, so only subclasses are built, and
		/// Columns stays null until a caller assigns it.
		/// </summary>
		protected DataSetConfigJson(){}

		/// <summary>
		/// A representation of the DS Designer's Column JSON object
		/// - used for schema info
		/// </summary>
		public class DataSetColumn
		{			
			public DataSetColumn(string name, string datatype, string expression)
			{
				this.Name = name;
				this.DataType = datatype;
				this.Expression = expression;
			}

			public string Name {get; set;}
			public string DataType { get; set; }
			public string Expression { get; set; }
		}
	}

	public class DataSetConfigJsonCSV : DataSetConfigJson
	{
		public string FilePath {get; set; }
		public string Password {get; set; }
		public string Delimiter { get; set; }
		public string QuoteCharacter {get; set; }
		public bool StripQuotes { get; set; }
		public bool IsContainsHeading {get; set;}
        public string DataSetName { get; set; }
        
    }
}
