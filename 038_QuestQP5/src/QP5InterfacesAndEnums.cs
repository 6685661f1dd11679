namespace Quest.QP5
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// Defines the common behaviours of g_ttokens, g_nodes, and g_stream_items in the parser.
    [ComVisible(true), Guid("B64616C5-8E22-4e6f-BDBD-C8F1EE8BB5A6")]
    public interface IParsable
	{
		/// Contains g_stream_text.
		String Text { get; }

		/// Contains g_stream_token, g_node_type.
		String Name { get; }

		/// Is hybrid anachunk_tag and token_tag codes for a token, anachunk_tag code for a node.
		ChunkTypes ChunkType { get; }

		/// Is hybrid anachubtype_tag and tokentype_tag codes for token, anachubtype_tag code for a node.
		ChunkTypes ChunkSubtype { get; }

		/// Position of the first character in the Text.
		int Line { get; }

		/// If Text has a newline, column of the first character following the newline, otherwise equal to offset.
		int Column { get; }

		/// Byte offset of the first byte from the byte order mark.
		int Offset { get; }

		/// Length in bytes of the Text.
		int Size { get; }

		/// Render the Text into an XmlNode.
		System.Xml.XmlDocument ParseInfo(ParseInfoFlag flags = ParseInfoFlag.Default);

		String /* !void */ ParseInfoAsString(ParseInfoFlag flags);

		/// <summary>
		/// Returns a one-byte bool across interop instead of the default four-byte Win32 BOOL;
		/// callers across COM must read one byte.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool /* *Bool */ WriteParseInfoIntoHandle(ParseInfoFlag flags, Microsoft.Win32.SafeHandles.SafeFileHandle file_handle);
    }

	/// Defines the available languages, including Ora and Ntz.
	[ComVisible(true)]
	public enum Language
	{
		/// <summary>
		/// Several names share one value (41, 40, 70, 10), so they are aliases; converting such a
		/// value back to a name can yield any alias, so compare values rather than names.
		/// </summary>
		zOS = 41,
		Udb = 40,
		UdbZOS = 41,
		UdbzOS = 41,
		UdbLuw = 40,
		Teradata = 80,
		Netezza = 70,
		Ntz = 70,
		PgSQL = 60,
		Sybase = 50,
		DataHub = 35,
		MySQL = 30,
		MYSQL = 30,
		mySQL = 30,
		QP5LANGUAGE_MySql = 30,
		SqlServer = 20,
		DB2 = 40,
		Azure = 21,
		TSql = 20,
		Oracle = 10,
		Ora = 10,

		Rman = 11,
		Oranames = 12,
		LANG_SQL = 0,
	}

	/// Defines the language extensions for those languages that currently support them.
	[ComVisible(true), Flags]
	public enum LanguageExtensions
	{
		/// <summary>
		/// Values are single bits and may be OR'd, though each applies only to the mode noted.
		/// </summary>
		Db2OracleCompatibility = 8,	// Db2 LUW SQL PL Procedure mode
		HeterogeneousQuery = 64,	// T-SQL mode
		Odbc = 1,					// SQL Server mode
		SybaseClusteredEnvironment = 32, // Sybase T-SQL mode
		DIAGNOSTICS = 128,
		AddFunc = 256,
		LEXTO_XQUERY_SQL = 512,
		QP5EX_SPECIAL_GRAMMAR = 1024
	}

    /// Used to iterate a list of messages collected in the Analyzer if desired.
    [ComVisible(true), Guid("512B58E7-48CF-4a16-8378-5E04390E9502")]
	public interface MessageList : IEnumerable, IEnumerator
	{
		IEnumerator /* ^InternalMessageEnumeratorBase */ GetEnumerator();

		/// <summary>
		/// The current message.
		/// </summary>
		object Current { get; }

		///<summary> Number of messages </summary>
		int Count { get; }

		///<summary>
		///Move to the first one.
		///</summary>
		void Reset();

        /// <summary>
        /// One-byte bool across interop, matching WriteParseInfoIntoHandle.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool /* *Bool */  MoveNext();
	}

	/// Defines the types of messages.
	[ComVisible(true)]
	public enum MessageType
	{
		/// <summary>
		/// Numbering starts at 1, so a zero MessageType matches no named kind.
		/// </summary>
		Syntax = 1,
		VersionDependency = 2,
		Formatter = 3,
		CannotBeParsed = 4,
		Continuing = 5
	}

    /// Options for newlines used when rendering the parse tree to a string.
    [ComVisible(true)]
    public enum NewlineStyle
    {
        /// <summary>
        /// LF is zero, so an uninitialised NewlineStyle means LF.
        /// </summary>
        LF      = 0,
        CRLF    = 1,
        CR      = 2
    }

	#region Options

	/// <summary>
	/// Externally accessible options for GUI options GUI
	/// </summary>
    [ComVisible(true), Flags]
	public enum OptGuiExtension
	{
		/// <summary>
		/// These occupy bits 16 to 19 and are combinable; a new option needs an unused bit.
		/// </summary>
		AddRecommendationComments =  0x0002_0000,
		AddCodeReviewOptions =       0x0004_0000,
		SuppressExampleWindow =      0x0001_0000,
		AddProfilerDependencyOptions = 0x0008_0000
	}

    /// Flags passed to ParseInfo methods to specify optional properties of a parse list.
    [ComVisible(true), Flags]
	public enum ParseInfoFlag
	{
		/// <summary>
		/// Each member is a distinct single bit so flags combine with OR; keep new values unique.
		/// Members are not in bit order, since WithTokenCat is bit 23.
		/// </summary>
		WithNodeLocations		= 1 << 29,
		EmbeddedSqlInfo         = 1 << 27,
		Comments				= 1 << 26,
		WithTokenCat 			= 1 << 23,
		LanguageTokens			= 1 << 25,
		DataTokens				= 1 << 24,
		WithoutNodes			= 1 <<  5,
		WithoutTokenLocations	= 1 <<  6,
		WithUndelimitedValues	= 1 <<  7,
		LookupTokens			= 1 <<  8,
		SQLChunk				= 1 <<  9,
		ParseErrors				= 1 << 10,
		UserMode				= 1 << 11,
		FLOW_CONTROL			= 1 << 12,
		NESTED_ATTRIBUTES		= 1 << 13,
		PI_FLATTEN_QUERY		= 1 << 14,
		CreateNavigateableDocument = 1 << 15,
		STATEMENT				= 1 << 16,
		TrlSource				= 1 << 17,
		GenerateQualifiedNames	= 1 << 18,
		NONE					= 0,
		Default					= 0,
		/// <summary>
		/// Zero means no optional properties are requested.
		/// </summary>
		Nil						= 0
	}
	#endregion
}
