/*
 * WinForms picker for an ordered subset of a TrlCollection, laid out as three table columns: the
 * available list, a button column, and the chosen list. Both lists hold BaseListEditor.ListItem
 * wrappers that keep the display name and the ITrl itself. SelectedTrls is rebuilt from the
 * right-hand list on every read, so the order set with Up and Down is the order returned. Add
 * copies a wrapper instead of moving it, so the object stays available and can be chosen more than
 * once. Double-clicking a list does the same as the > or < button.
 */
using System;
using System.Windows.Forms;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Picks an ordered list of objects: the objects available on the left, those chosen on the
	/// right, with buttons to add, remove and move the chosen ones up and down.
	/// </summary>
	public class TrlCollectionSelectionControl : UserControl
	{
		private readonly ListBox available = new ListBox();
		private readonly ListBox selected = new ListBox();
		private TrlCollection availableTrls = new TrlCollection();

		public TrlCollectionSelectionControl()
		{
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 3;
			// The outer columns split the spare width evenly, and the middle column sizes itself
			// to the buttons.
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			available.Dock = DockStyle.Fill;
			selected.Dock = DockStyle.Fill;
			available.DoubleClick += delegate { Add(); };
			selected.DoubleClick += delegate { Remove(); };
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.TopDown;
			buttons.AutoSize = true;
			buttons.Controls.Add(Button(">", delegate { Add(); }));
			buttons.Controls.Add(Button("<", delegate { Remove(); }));
			buttons.Controls.Add(Button(Global.GetString(typeof(TrlCollectionSelectionControl), "Up"), delegate { Move(-1); }));
			buttons.Controls.Add(Button(Global.GetString(typeof(TrlCollectionSelectionControl), "Down"), delegate { Move(1); }));
			table.Controls.Add(available, 0, 0);
			table.Controls.Add(buttons, 1, 0);
			table.Controls.Add(selected, 2, 0);
			Controls.Add(table);
		}

		private static Button Button(string text, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Width = 60;
			button.Click += click;
			return button;
		}

		/// <summary>How the objects are named in the lists.</summary>
		public TrlDisplayType DisplayType { get; set; }

		/// <summary>The objects that can be chosen.</summary>
		public TrlCollection AvailableTrls
		{
			get { return availableTrls; }
			set
			{
				// A null value becomes an empty collection, so the getter never returns null.
				availableTrls = value ?? new TrlCollection();
				available.Items.Clear();
				foreach (ITrl trl in availableTrls)
					available.Items.Add(new BaseListEditor.ListItem(trl.Name, trl));
			}
		}

		/// <summary>The objects chosen, in order.</summary>
		public TrlCollection SelectedTrls
		{
			get
			{
				// A new collection is built on every call, so changing it does not change the
				// list.
				TrlCollection trls = new TrlCollection();
				foreach (BaseListEditor.ListItem item in selected.Items)
					trls.Add((ITrl)item.Value);
				return trls;
			}
			set
			{
				selected.Items.Clear();
				// Null only clears the chosen list.
				if (value == null)
					return;
				foreach (ITrl trl in value)
					selected.Items.Add(new BaseListEditor.ListItem(trl.Name, trl));
			}
		}

		private void Add()
		{
			BaseListEditor.ListItem item = available.SelectedItem as BaseListEditor.ListItem;
			// A fresh wrapper is added, so the same object can appear several times on the right.
			if (item != null)
				selected.Items.Add(new BaseListEditor.ListItem(item.Name, item.Value));
		}

		private void Remove()
		{
			if (selected.SelectedIndex >= 0)
				selected.Items.RemoveAt(selected.SelectedIndex);
		}

		private void Move(int step)
		{
			int index = selected.SelectedIndex;
			int target = index + step;
			// Example: with 3 items, index 2 and step +1, the target is 3, which equals Count, so
			// nothing moves.
			if (index < 0 || target < 0 || target >= selected.Items.Count)
				return;
			object item = selected.Items[index];
			selected.Items.RemoveAt(index);
			selected.Items.Insert(target, item);
			// Reselecting the item lets repeated Up or Down clicks keep moving the same item.
			selected.SelectedIndex = target;
		}
	}
}
