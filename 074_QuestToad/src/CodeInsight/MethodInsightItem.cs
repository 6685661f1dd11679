using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Quest.Toad.Trl;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// An insight item for a procedure or function: its parameters (the object's PARAMS list) are
	/// read in the background on request, and DataFetched tells when they are there.
	/// </summary>
	public class MethodInsightItem : InsightItem
	{
		public sealed class Param
		{
			public string Name;
			public string DataType;
			public ParameterDirection Direction;
			public string Comment;
		}

		private readonly ITrl trl;
		private List<Param> parameters;
		private bool requested;

		public event Action DataFetched;

		public MethodInsightItem(ITrl trl, string quotedName, string name)
			: base(trl is ITrlImages ? ((ITrlImages)trl).ImageIndex : -1, SnippetTypeEnum.None, quotedName, name, name, trl, (IncludeInsight)null)
		{
			this.trl = trl;
		}

		/// <summary>The parameters, or null until they have been read.</summary>
		public List<Param> Parameters
		{
			get { return parameters; }
		}

		/// <summary>The parameter names in brackets (empty until they have been read).</summary>
		public string ParameterNames
		{
			get
			{
				if (parameters == null)
				{
					return string.Empty;
				}
				StringBuilder sb = new StringBuilder("(");
				foreach (Param p in parameters)
				{
					if (p.Direction == ParameterDirection.ReturnValue)
					{
						continue;
					}
					if (sb.Length > 1)
					{
						sb.Append(", ");
					}
					sb.Append(p.Name);
				}
				return sb.Append(")").ToString();
			}
		}

		/// <summary>Starts reading the parameters, once.</summary>
		public void RequestData()
		{
			if (requested)
			{
				return;
			}
			requested = true;
			Plugin.Plugin.CreateThread(FetchParameters).Start();
		}

		private void FetchParameters()
		{
			List<Param> list = new List<Param>();
			try
			{
				ITrlList objectList = trl as ITrlList;
				if (objectList != null)
				{
					foreach (ITrl child in objectList.GetTrls())
					{
						ITrlList paramList = child as ITrlList;
						if (paramList == null || !child.Location.EndsWith("/PARAMS"))
						{
							continue;
						}
						foreach (ITrl paramTrl in paramList.GetTrls())
						{
							Param p = new Param();
							p.Name = paramTrl.Name;
							ITrlDatatype datatype = paramTrl as ITrlDatatype;
							if (datatype != null)
							{
								p.DataType = datatype.Datatype;
								p.Direction = datatype.Direction;
							}
							ITrlComment comment = paramTrl as ITrlComment;
							p.Comment = comment != null ? comment.Comment : null;
							list.Add(p);
						}
					}
				}
			}
			finally
			{
				parameters = list;
				Action handler = DataFetched;
				if (handler != null)
				{
					handler();
				}
			}
		}
	}
}
