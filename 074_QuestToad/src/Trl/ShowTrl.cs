/*
 * Produces the control that displays a locator's query result by delegating to an optional show
 * callback, which also receives the previously displayed control so it can reuse it. Show wraps a
 * newly returned container control in SimpleExtensible when that control implements
 * ISimpleExtensible. ShowGridCallback is a ready-made callback: it keys a host control by an
 * invocation point built from the locator's scheme, type and last extra segment. It reuses the
 * previous host and grid when that key matches and binds the grid to the locator's FastTable.
 */
using System;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Grid;
using Quest.Toad.Gui;

namespace Quest.Toad.Trl
{
	public class ShowTrl: BaseSqlTrl, ITrlShowExtended, ITrlShow, ITrlHelpTopic
	{
		public ShowTrl(string trl) : base(trl)
		{
		}

		public ShowTrl(string trl, IConnection conn) : base(trl, conn)
		{
		}

		public ShowTrl(string trl, ShowTrlCallback showCallback) : base(trl)
		{
			this.ShowCallback = showCallback;
		}

		public ShowTrl(string trl, IConnection conn, ShowTrlCallback showCallback) : base(trl, conn)
		{
			this.ShowCallback = showCallback;
		}

		public ShowTrl(TrlParser parser) : base(parser)
		{
		}

		public ShowTrl(TrlParser parser, IConnection conn) : base(parser, conn)
		{
		}

		public ShowTrl(ITrlParser parser, ShowTrlCallback showCallback) : base(parser)
		{
			this.ShowCallback = showCallback;
		}

		public ShowTrl(ITrlParser parser, IConnection conn, ShowTrlCallback showCallback) : base(parser, conn)
		{
			this.ShowCallback = showCallback;
		}

		public ShowTrlCallback ShowCallback
		{
			get
			{
				return this.showCallback;
			}
			set
			{
				this.showCallback = value;
			}
		}
		
		ShowTrlCallback showCallback;

		public virtual Control Show()
		{
			return Show((Control)null);
		}

		public virtual Control Show(Control previous)
		{
			Control result;
			// With no callback nothing can be shown, and null is returned.
			if (this.ShowCallback != null)
			{
				Control control = this.ShowCallback(this, previous);
				ContainerControl container;
				// Only a new container gets the wrapper; a returned previous control is passed
				// through untouched.
				if (control != previous && (container = (control as ContainerControl)) != null && (control as ISimpleExtensible) != null)
				{
					new SimpleExtensible(container, Connection);
				}
				result = control;
			}
			else
			{
				result = null;
			}
			return result;
		}

		public string HelpTopic
		{
			get
			{
				return this.helpTopic;
			}
			set
			{
				this.helpTopic = value;
			}
		}
		
		string helpTopic;

		public string HelpFile
		{
			get
			{
				return this.helpFile;
			}
			set
			{
				this.helpFile = value;
			}
		}
		
		string helpFile;

		public static Control ShowGridCallback(ShowTrl trl, Control oldControl)
		{
			BaseDovControl baseDovControl = null;
			ToadGridControl toadGridControl = null;
			
			TrlParser trlParser = new TrlParser(trl);
			// Example: scheme "db", type "tables" and extras ["x", "data"] give "DB.TABLES.DATA";
			// locators that share this key reuse one grid.
			string text = trlParser.Scheme.ToUpper() + "." + trlParser.Type.ToUpper();
			if (trlParser.Extra != null && trlParser.Extra.Length > 0)
			{
				text = text + "." + trlParser.Extra[trlParser.Extra.Length - 1].ToUpper();
			}
			BaseDovControl oldDovControl = oldControl as BaseDovControl;
			if (oldDovControl != null && oldDovControl.InvocationPoint == text)
			{
				toadGridControl = (oldDovControl.MainControl as ToadGridControl);
				if (toadGridControl != null)
				{
					baseDovControl = oldDovControl;
				}
			}
			// When there is no matching host that holds a grid, a fresh host with a grid docked to
			// fill it is built instead.
			if (oldDovControl == null || toadGridControl == null)
			{
				baseDovControl = new BaseDovControl();
				baseDovControl.InvocationPoint = text;
				toadGridControl = new ToadGridControl();
				toadGridControl.Parent = baseDovControl;
				toadGridControl.Dock = DockStyle.Fill;
			}
			baseDovControl.Trl = trl;
			ShowListTrl showListTrl = trl as ShowListTrl;
			if (showListTrl != null)
			{
				// List locators pass their child creation callback on to the host.
				baseDovControl.CreateChildTrl = showListTrl.CreateTrlCallback;
			}
			// The grid is always given the current table, so a reused grid shows the new locator's
			// data.
			toadGridControl.DataSource = trl.FastTable;
			return baseDovControl;
		}
	}
}
