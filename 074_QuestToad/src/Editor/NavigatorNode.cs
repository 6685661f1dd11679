using System;
using System.ComponentModel;

using Quest.QP5;
using Quest.Toad.Editor.Indicators;
using Quest.Toad.Controls;
using Quest.Toad.Parser;
using Quest.Toad.Trl;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// A single node of the Navigator object tree.
	/// </summary>
	public sealed class NavigatorNode
	{
		private string category;
		private object tag;
		private object debugTag;
		/// <summary>
		/// Offset and length stay -1 unless a constructor or setter supplies them, so a node built
		/// from a category or chunk type alone reports no text range.
		/// </summary>
		private int offset = -1;
		private int length = -1;
		private CommonIndicator indicator;
		private int imageIndex = -1;
		private NavigatorNode parent;
		private ITrl trl;
		private string name;
		private string m_specificName;
		private ChunkTypes chunkType = ChunkTypes.Unknown;
		private bool isBatch;
		private bool isCompleteStatement;
		private string paramType;
		private string paramDirection;

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="category">The category.</param>
		public NavigatorNode(string category)
		{
			this.category = category;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="offset">The text buffer offset.</param>
		/// <param name="length">The text length.</param>
		public NavigatorNode(string category, int offset, int length)
		{
			this.category = category;
			this.offset = offset;
			this.length = length;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="indicator">The indicator.</param>
		public NavigatorNode(string category, CommonIndicator indicator)
		{
			this.category = category;
			this.indicator = indicator;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="chunkType">The chunk type.</param>
		public NavigatorNode(ChunkTypes chunkType)
		{
			this.chunkType = chunkType;

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="chunkType">The chunk type.</param>
		/// <param name="offset">The text buffer offset.</param>
		/// <param name="length">The text length.</param>
		public NavigatorNode(ChunkTypes chunkType, int offset, int length)
		{
			this.chunkType = chunkType;
			this.offset = offset;
			this.length = length;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="chunkType">The chunk type.</param>
		/// <param name="indicator">The indicator.</param>
		public NavigatorNode(ChunkTypes chunkType, CommonIndicator indicator)
		{
			this.chunkType = chunkType;
			this.indicator = indicator;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="chunk">The parser chunk.</param>
		/// <param name="offset">The text buffer offset.</param>
		/// <param name="length">The text length.</param>
		public NavigatorNode(IParserChunk chunk, int offset, int length)
		{
			this.chunkType = chunk.ChunkType;
			this.name = chunk.Name;
			this.offset = offset;
			this.length = length;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="chunk">The parser chunk.</param>
		/// <param name="indicator">The indicator.</param>
		public NavigatorNode(IParserChunk chunk, CommonIndicator indicator)
		{
			this.chunkType = chunk.ChunkType;
			this.name = chunk.Name;
			this.indicator = indicator;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="piece">The parsed piece.</param>
		/// <param name="offset">The text buffer offset.</param>
		/// <param name="length">The text length.</param>
		public NavigatorNode(IParsable piece, int offset, int length)
		{
			this.chunkType = piece.ChunkType;
			this.name = piece.Name;
			this.offset = offset;
			this.length = length;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NavigatorNode"/> class.
		/// </summary>
		/// <param name="piece">The parsed piece.</param>
		/// <param name="indicator">The indicator.</param>
		public NavigatorNode(IParsable piece, CommonIndicator indicator)
		{
			this.chunkType = piece.ChunkType;
			this.name = piece.Name;
			this.indicator = indicator;
		}

		/// <summary>
		/// Gets the category.
		/// </summary>
		/// <value>The category.</value>
		public string Category { get { return category; } }

		/// <summary>
		/// Gets the caption of the node.
		/// </summary>
		/// <value>The caption.</value>
		public string Caption
		{
			get
			{
				// Name never returns null, so an empty name falls back to the category, and to the
				// chunk type's enum name only when the category is null. A node built from a chunk
				// type has a null category, so it shows the type name.
				return (Name.Length > 0) ? Name : ((Category != null) ? category : ChunkType.ToString());
			}
		}

		/// <summary>
		/// Gets or sets the text buffer offset.
		/// </summary>
		/// <value>The offset.</value>
		public int Offset
		{
			// A non-null indicator always wins over the stored offset, so setting Offset has no
			// visible effect while an indicator is attached.
			get { return (indicator != null) ? indicator.TextRange.StartOffset : offset; }
			set { offset = value; }
		}

		/// <summary>
		/// Gets or sets the text length.
		/// </summary>
		/// <value>The length.</value>
		public int Length
		{
			// As with Offset, the stored length is read only when no indicator is attached.
			get { return (indicator != null) ? indicator.TextRange.Length : length; }
			set { length = value; }
		}

		/// <summary>
		/// Gets or sets the image index.
		/// </summary>
		/// <value>The index of the image.</value>
		public int ImageIndex
		{
			// Any value above -1, including 0, is an explicit override; assigning -1 or less
			// restores the image derived from the chunk type.
			get { return (imageIndex > -1) ? imageIndex : ChunkTypeImageIndex(chunkType); }
			set { imageIndex = value; }
		}

		/// <summary>
		/// User data for the node.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// User data for the node access inside the TRL debuging process.
		/// </summary>
		public object DebugTag
		{
			get { return debugTag; }
			set { debugTag = value; }
		}

		/// <summary>
		/// Gets or sets the indicator.
		/// </summary>
		/// <value>The indicator.</value>
		public CommonIndicator Indicator
		{
			get { return indicator; }
			set { indicator = value; }
		}

		/// <summary>
		/// Gets or sets the parent node.
		/// </summary>
		public NavigatorNode Parent
		{
			get { return parent; }
			set { parent = value; }
		}

		/// <summary>
		/// Gets the node level. Root node is at level 0.
		/// </summary>
		public int Level
		{
			get
			{
				int level = 0;
				// Walks the Parent chain on every read, so the cost grows with depth. A cycle in
				// Parent links would never end.
				for (NavigatorNode n = Parent; n != null; n = n.Parent) level++;
				return level;
			}
		}

		/// <summary>
		/// Gets or sets Transformation Rule Language object instance for 
		/// Navigator node.
		/// </summary>
		public ITrl Trl
		{
			get { return trl; }
			set { trl = value; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get
			{
				// Returns an empty string instead of null, which lets Caption test Length without
				// a null check.
				if (name == null) return "";
				return name;
			}
			set { name = value; }
		}



		/// <summary>
		/// set to the object type (eg. Employees.Table.Foreign Key.DepartmentId)
		/// </summary>
		public string SpecificName
		{
			get { return m_specificName; }
			set { m_specificName = value; }
		}

		/// <summary>
		/// Gets the type of the chunk.
		/// </summary>
		/// <value>The type of the chunk.</value>
		public ChunkTypes ChunkType
		{
			get { return chunkType; }
			set { chunkType = value; }

		}

		/// <summary>
		/// Indicates that this node is contains a batch.
		/// </summary>
		public bool IsBatch
		{
			get { return isBatch; }
			set { isBatch = value; }
		}

		/// <summary>
		/// Indicates that this node itself is a complete statement.
		/// </summary>
		public bool IsCompleteStatement
		{
			get { return isCompleteStatement; }
			set { isCompleteStatement = value; }
		}

		/// <summary>
		/// Type of the parameter the node figures for.
		/// </summary>
		public string ParameterType
		{
			get { return paramType; }
			set { paramType = value; }
		}

		/// <summary>
		/// Direction of the parameter the node figures for.
		/// </summary>
		public string ParameterDirection
		{
			get { return paramDirection; }
			set { paramDirection = value; }
		}

		/// <summary>
		/// Maps a chunk type to an image index. Several unrelated groups share an index: operators
		/// and delimiters both give 206, and block starts and forward query templates both give
		/// 326. Any type not listed falls to 198. The method never returns -1, so ImageIndex always
		/// yields an image.
		/// </summary>
		public static int ChunkTypeImageIndex(ChunkTypes chunkType)
		{
			int imageIndex = -1;
			switch (chunkType)
			{
				case ChunkTypes.Unknown:
					imageIndex = 330;
					break;
				case ChunkTypes.Comment:
				case ChunkTypes.PlSqlComment:
				case ChunkTypes.SqlComment:
				case ChunkTypes.CommentStart:
					imageIndex = 81;
					break;
				case ChunkTypes.SqlSink:
				case ChunkTypes.SqlSource:
					imageIndex = 144;
					break;
				case ChunkTypes.Identifier:
					imageIndex = 322;
					break;
				case ChunkTypes.CIOption:
				case ChunkTypes.CORequire:
				case ChunkTypes.CPreprocessor:
					imageIndex = 623;
					break;
				case ChunkTypes.String:
				case ChunkTypes.PlSqlString:
				case ChunkTypes.SqlString:
				case ChunkTypes.StringStart:
					imageIndex = 109;
					break;
				case ChunkTypes.CInclude:
				case ChunkTypes.PlSqlInclude:
				case ChunkTypes.SqlInclude:
					imageIndex = 233;
					break;
				case ChunkTypes.NegOp:
				case ChunkTypes.Operator:
				case ChunkTypes.PlSqlOperator:
				case ChunkTypes.SqlOperator:
				case ChunkTypes.DotExLevel:
				case ChunkTypes.DotOpWithBrackets:
					imageIndex = 206;
					break;
				case ChunkTypes.Pragma:
				case ChunkTypes.PlSqlPragma:
				case ChunkTypes.PragmaStart:
					imageIndex = 84;
					break;
				case ChunkTypes.CPostprocessor:
				case ChunkTypes.PlSqlDirective:
				case ChunkTypes.SqlDirective:
					imageIndex = 489;
					break;
				case ChunkTypes.CIdentify:
				case ChunkTypes.CIncompleteType:
				case ChunkTypes.CType:
					imageIndex = 522;
					break;
				case ChunkTypes.Attribute:
				case ChunkTypes.PlsqlAttribute:
				case ChunkTypes.SqlAttribute:
					imageIndex = 621;
					break;
				case ChunkTypes.Action:
				case ChunkTypes.SqlAction:
				case ChunkTypes.SqlActionStatement:
					imageIndex = 324;
					break;
				case ChunkTypes.DelimFunction:
				case ChunkTypes.SqlDelimFunction:
					imageIndex = 126;
					break;
				case ChunkTypes.DelimIncomplete:
				case ChunkTypes.Delimiter:
				case ChunkTypes.SqlDelimiterTerm:
					imageIndex = 206;
					break;
				case ChunkTypes.PlSqlNumber:
				case ChunkTypes.SqlNumber:
					imageIndex = 86;
					break;
				case ChunkTypes.CSegDirective:
				case ChunkTypes.SegmentDirective:
					imageIndex = 234;
					break;
				case ChunkTypes.ActionStart:
				case ChunkTypes.PlSqlActionStart:
				case ChunkTypes.SqlActionStart:
					imageIndex = 87;
					break;
				case ChunkTypes.Integer:
				case ChunkTypes.Value:
				case ChunkTypes.PlSqlInteger:
				case ChunkTypes.PlSqlValue:
				case ChunkTypes.SqlValue:
				case ChunkTypes.SqlInteger:
				case ChunkTypes.CValue:
					imageIndex = 88;
					break;
				case ChunkTypes.Block:
				case ChunkTypes.NestedBlock:
				case ChunkTypes.PlSqlBlock:
					imageIndex = 89;
					break;
				case ChunkTypes.Typedef:
				case ChunkTypes.Parameters:
					imageIndex = 91;
					break;
				case ChunkTypes.FunctionArgs:
				case ChunkTypes.PlSqlFunctionArgs:
				case ChunkTypes.SqlFunctionArgs:
					imageIndex = 277;
					break;
				case ChunkTypes.BlockStart:
				case ChunkTypes.PlSqlBlockStart:
				case ChunkTypes.SqlBlockStart:
					imageIndex = 326;
					break;
				case ChunkTypes.DelimBrkt:
				case ChunkTypes.Expression:
				case ChunkTypes.SqlComplexExpression:
					imageIndex = 125;
					break;
				case ChunkTypes.DelimBrktClose:
				case ChunkTypes.PlSqlParentheses:
				case ChunkTypes.SqlParentheses:
					imageIndex = 94;
					break;
				case ChunkTypes.Variables:
				case ChunkTypes.Template:
					imageIndex = 315;
					break;
				case ChunkTypes.PlSqlDefine:
				case ChunkTypes.Constant:
				case ChunkTypes.PlSqlConstant:
				case ChunkTypes.OraConstraint:
				case ChunkTypes.OraConstraintClause:
					imageIndex = 96;
					break;
				case ChunkTypes.Cursor:
				case ChunkTypes.NestedCursor:
				case ChunkTypes.PlSqlCursor:
					imageIndex = 97;
					break;
				case ChunkTypes.AutonomousTransaction:
				case ChunkTypes.PlSqlTransaction:
				case ChunkTypes.SqlTransaction:
				case ChunkTypes.Transaction:
					imageIndex = 104;
					break;
				case ChunkTypes.ExceptionMapping:
				case ChunkTypes.PlSqlExceptionMapping:
				case ChunkTypes.SqlExceptionMapping:
					imageIndex = 105;
					break;
				case ChunkTypes.Prepared:
				case ChunkTypes.PreparedQueryFwd:
					imageIndex = 127;
					break;
				case ChunkTypes.DebuggerHalt:
				case ChunkTypes.PlSqlHalt:
					imageIndex = 80;
					break;
				case ChunkTypes.Exception:
				case ChunkTypes.PlSqlException:
				case ChunkTypes.SqlException:
					imageIndex = 106;
					break;
				case ChunkTypes.Assignment:
					imageIndex = 151;
					break;
				case ChunkTypes.ReturningClause:
				case ChunkTypes.RaiseErrorClause:
					imageIndex = 107;
					break;
				case ChunkTypes.Declaration:
				case ChunkTypes.DeclarationPart:
				case ChunkTypes.DeclarationSection:
				case ChunkTypes.DeclarationSection1:
				case ChunkTypes.DeclarationSection2:
				case ChunkTypes.DeclarationsSection:
				case ChunkTypes.ExpressionSpec:
				case ChunkTypes.PlSqlDeclaration:
				case ChunkTypes.PlSqlSection:
				case ChunkTypes.PlSqlVariableDef:
				case ChunkTypes.VariableDef:
				case ChunkTypes.CType2:
				case ChunkTypes.SqlDeclaration:
				case ChunkTypes.SqlSection:
				case ChunkTypes.SqlVariableDef:
				case ChunkTypes.CDeclaration:
					imageIndex = 111;
					break;
				case ChunkTypes.Statement:
				case ChunkTypes.PlSqlStatement:
				case ChunkTypes.SqlStatement:
				case ChunkTypes.CStatement:
				case ChunkTypes.InitMainProgram:
					imageIndex = 112;
					break;
				case ChunkTypes.CProgram:
				case ChunkTypes.Program:
				case ChunkTypes.PlSqlProgram:
					imageIndex = 113;
					break;
				case ChunkTypes.SqlQueryFwd:
				case ChunkTypes.SqlTemplateFwd:
					imageIndex = 326;
					break;
				case ChunkTypes.Label:
				case ChunkTypes.PlSqlLabel:
				case ChunkTypes.SqlLabel:
					imageIndex = 114;
					break;
				case ChunkTypes.Line:
				case ChunkTypes.PlSqlLine:
				case ChunkTypes.SqlLine:
					imageIndex = 115;
					break;
				case ChunkTypes.SqlColumn:
				case ChunkTypes.SqlColumnAlias:
					imageIndex = 14;
					break;
				case ChunkTypes.AvailableObjects:
					imageIndex = 172;
					break;
				case ChunkTypes.AllObjects:
					imageIndex = 173;
					break;
				case ChunkTypes.Procedure:
				case ChunkTypes.SqlProcedure:
					// Procedures and packages get an index from CompositeImageManager for the pair
					// of images given, not a plain index as the other cases use.
					imageIndex = CompositeImageManager.CompositeImageIndex(201, 39);
					break;
				case ChunkTypes.Package:
				case ChunkTypes.SqlPackage:
					imageIndex = CompositeImageManager.CompositeImageIndex(18, 39);
					break;
				case ChunkTypes.PlSqlOutput:
				case ChunkTypes.PlSqlOutputStatement:
					imageIndex = 263;
					break;
				case ChunkTypes.SQLPerlNamedParamFwd:
					imageIndex = 197;
					break;
				default:
					imageIndex = 198;
					break;
			}

			return imageIndex;
		}
	}
}
