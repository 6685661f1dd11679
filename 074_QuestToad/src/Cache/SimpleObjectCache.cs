using System;
using System.Collections;
using System.Collections.Specialized;

using Quest.Toad.Trl;

namespace Quest.Toad.Cache
{
	/// <summary>
	/// What is known of one database object beside its data: its comment, the objects it uses and
	/// that use it, and the relations (such as foreign keys) from and to it, kept as locators. A
	/// value not read yet is null.
	/// </summary>
	[Serializable]
	public class SimpleObjectCache : DBObjectLiveCache
	{
		private string comment;
		private StringCollection uses;
		private StringCollection usedBy;
		private RelationEntry[] referedBy;
		private RelationEntry[] referedTo;

		public SimpleObjectCache(ITrl trl, object data)
			: base(trl, data)
		{
		}

		/// <summary>One relation, by the locators of its objects and their items.</summary>
		[Serializable]
		public class RelationEntry
		{
			public string Name;
			public string ReferedFrom;
			public string ReferedTo;
			public ArrayList ReferedFromItems = new ArrayList();
			public ArrayList ReferedToItems = new ArrayList();
		}

		public bool HasComment { get { return comment != null; } }
		public string Comment { get { return comment; } set { comment = value; } }

		public bool HasUses { get { return uses != null; } }
		public StringCollection Uses { get { return uses; } set { uses = value; } }

		public bool HasUsedBy { get { return usedBy != null; } }
		public StringCollection UsedBy { get { return usedBy; } set { usedBy = value; } }

		public bool HasReferedBy { get { return referedBy != null; } }
		public RelationEntry[] ReferedBy { get { return referedBy; } set { referedBy = value; } }

		public bool HasReferedTo { get { return referedTo != null; } }
		public RelationEntry[] ReferedTo { get { return referedTo; } set { referedTo = value; } }

		/// <summary>Invalidating forgets everything known of the object.</summary>
		public override void InvalidateCache(bool update)
		{
			comment = null;
			uses = null;
			usedBy = null;
			referedBy = null;
			referedTo = null;
			base.InvalidateCache(update);
		}
	}
}
