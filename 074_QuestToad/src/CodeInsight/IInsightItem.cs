using Quest.Toad.Editor;
using Quest.Toad.Db;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// An item of the code insight list: what it shows, how it sorts, and what it inserts.
	/// </summary>
	public interface IInsightItem
	{
		int Padding { get; set; }

		int ImageIndex { get; }

		InsightItemTypeEnum InsightType { get; }

		ToadObjectType ObjectType { get; }

		string DataType { get; }

		string EstimatedCaption { get; }

		string Caption { get; }

		string Sort { get; }

		string Description { get; }

		bool CanCombine { get; }

		void ForceUncombine();

		bool CanExpand { get; }

		void PrependQualifier(string prepend);

		void InsertItem(EditorControl control, int offset, int deleteLength, IInsightItem[] otherItems);

		string GetTextInsert(out int insert);

		void GetChildItems(EditorControl editor, int startOffset, bool filtering, IInsightLookupRequest request);

		int ChildItemIndent(int defaultStart);
	}
}
