/*
 * Property-grid editor for TrlCollection properties that carry a TrlCollectionEditorAttribute.
 * GetEditStyle and EditValue make the same choice from the attribute: Ordered properties get a
 * modal TrlCollectionSelectionForm, and the rest get a drop-down checked list with select-all,
 * select-none and invert buttons. Both paths take their candidate items from TrlEditor.GetItems.
 * In the drop-down path, a new collection is built from the checked items after the drop-down
 * closes. That collection is written back through the property descriptor, propagated through
 * TrlEditor.PropogateChange and returned.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Security.Permissions;
using DevExpress.XtraEditors;
using System.Reflection;
using System;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// This collection editor decorates controls with appropriate image indexes and
	/// toolbar help
	/// </summary>
	public sealed class TrlCollectionEditor : UITypeEditor
	{
	    public TrlCollectionEditor()
	    {
	    }

	    #region Data Members
        /// <summary>
        /// Editor service from the most recent EditValue call, replaced on each call; it shows both
        /// the dialog and the drop-down.
        /// </summary>
        private IWindowsFormsEditorService edSvc;
		#endregion
        
		#region UITypeEditor Members
		/// <summary>
		/// Returns the handler to the collection type
		/// </summary>
		/// <param name="context">Context of the editor</param>
		/// <returns>Handler to the collection object</returns>
		[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A null context, a read-only property, or a property with no
			// TrlCollectionEditorAttribute all give None, so the grid offers no editor.
			if (context != null)
			{
				if (context.PropertyDescriptor.IsReadOnly)
				{
					return UITypeEditorEditStyle.None;
				}
				// Only the first TrlCollectionEditorAttribute found decides the style.
				foreach (Attribute item in context.PropertyDescriptor.Attributes)
				{
					TrlCollectionEditorAttribute att = item as TrlCollectionEditorAttribute;
					if (att != null)
					{
						if (att.Ordered)
						{
							return UITypeEditorEditStyle.Modal;
						}

						return UITypeEditorEditStyle.DropDown;
					}
				}
			}
			return UITypeEditorEditStyle.None;
		}

		/// <summary>
		/// Open the editor and let the user supply a list of objects
		/// </summary>
		/// <param name="context">Context of the edit</param>
		/// <param name="provider">Provider for the editorr</param>
		/// <param name="value">Original object</param>
		/// <returns>Edited object</returns>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// When the service is unavailable, the loop is skipped and the original value is
			// returned.
			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Used only to copy its font onto the drop-down panel; null when the service is not a
			// Control.
			Control control = edSvc as Control;
			if (edSvc != null)
			{
				foreach (Attribute item in context.PropertyDescriptor.Attributes)
				{
					TrlCollectionEditorAttribute comp = item as TrlCollectionEditorAttribute;
					if (comp != null)
					{
                        // Null when value is not a TrlCollection; then nothing is prechecked, and
                        // the form receives null as its selection.
                        TrlCollection orig = value as TrlCollection;

                        if (comp.Ordered)
                        {
                            TrlCollection available = new TrlCollection();
                            foreach (BaseListEditor.ListItem l in TrlEditor.GetItems(comp, context))
                            {
                                available.Add((ITrl)l.Value);
                            }
                            using (TrlCollectionSelectionForm form = new TrlCollectionSelectionForm())
                            {
                                form.CollectionControl.AvailableTrls = available;
                                form.CollectionControl.SelectedTrls = orig;
                                form.CollectionControl.DisplayType = comp.DisplayType;

                                form.Text = context.PropertyDescriptor.Name;
                                // The globalized description replaces the property name as the
                                // title; if several are present, the last one wins.
                                foreach (Attribute catt in context.PropertyDescriptor.Attributes)
                                {
                                    GlobalizedDescriptionAttribute gatt = catt as GlobalizedDescriptionAttribute;
                                    if (gatt != null)
                                    {
                                        form.Text = gatt.Value;
                                    }
                                }

                                // Cancelling the dialog leaves the property at its original value.
                                if (DialogResult.OK == edSvc.ShowDialog(form))
                                {
                                    return form.CollectionControl.SelectedTrls;
                                }
                                return value;
                            }
                        }

                        // The panel hosts the list and toolbar, and the finally block disposes it
                        // after the drop-down closes or on the early empty-list return.
                        PanelControl dropDownPanel = new PanelControl();
						dropDownPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

                        FlowLayoutPanel toolbar = new FlowLayoutPanel();
                        toolbar.FlowDirection = FlowDirection.LeftToRight;
                        // The toolbar is still built, filled and counted in the panel height
                        // below; only its visibility follows ShowButtons.
                        if (!comp.ShowButtons)
                        {
                            toolbar.Visible = false;
                        }
						CheckedListBoxControl clb = new CheckedListBoxControl();
                        SimpleButton all = new SimpleButton();
                        all.ImageList = Global.ImageList;
                        all.ImageIndex = (int)ImageName.SelectAll;
                        all.Size = all.CalcBestFit(all.CreateGraphics());
                        all.ToolTip = Global.GetString(typeof(TrlCollectionEditor), "Select All");
                        // Each button handler captures clb, so it acts on the list while the
                        // drop-down is open.
                        all.Click += delegate(object sender, EventArgs args) { clb.CheckAll(); };
                        SimpleButton none = new SimpleButton();
                        none.ImageList = Global.ImageList;
                        none.ImageIndex = (int)ImageName.SelectNone;
                        none.Size = none.CalcBestFit(none.CreateGraphics());
                        none.ToolTip = Global.GetString(typeof(TrlCollectionEditor), "Select None");
                        none.Click += delegate(object sender, EventArgs args) { clb.UnCheckAll(); };
                        SimpleButton invert = new SimpleButton();
                        invert.ImageList = Global.ImageList;
                        invert.ImageIndex = (int)ImageName.InvertSelection;
                        invert.Size = invert.CalcBestFit(invert.CreateGraphics());
                        invert.ToolTip = Global.GetString(typeof(TrlCollectionEditor), "Invert Selection");
                        invert.Click += delegate(object sender, EventArgs args) { clb.InvertCheckState(); };

						try
						{
							foreach (BaseListEditor.ListItem l in TrlEditor.GetItems(comp, context))
							{
								ITrl trl = (ITrl)l.Value;
								
								// The item wraps the whole ListItem, so reading the ITrl back
								// later takes two Value unwraps.
								CheckedListBoxItem cbi = new CheckedListBoxItem(l);
								clb.Items.Add(cbi);
								
								// Items are matched by Location, so an item is prechecked when the
								// original collection contains its location.
								if (orig != null && orig.Contains(trl.Location))
								{
									cbi.CheckState = CheckState.Checked;
								}
							}

							// With no candidates, no drop-down is shown and the value is
							// unchanged.
							if (clb.Items.Count == 0)
							{
								return value;
							}

							if (control != null)
							{
								dropDownPanel.Font = control.Font;
							}
							// The 18-pixel fallback keeps the height calculation below from
							// collapsing to the toolbar alone.
							if (clb.ItemHeight == 0)
							{
								clb.ItemHeight = 18;
							}
							toolbar.Controls.Add(all);
							toolbar.Controls.Add(none);
							toolbar.Controls.Add(invert);
							dropDownPanel.Controls.Add(clb);
							clb.Dock = DockStyle.Fill;
							toolbar.Height = all.Height + toolbar.Margin.Vertical;
							dropDownPanel.Controls.Add(toolbar);
							toolbar.Dock = DockStyle.Bottom;
							// Visible rows are capped at eight: with ItemHeight 18 and 12 items,
							// the height is 18*8 + 4 + toolbar height, and the remaining rows
							// scroll.
							dropDownPanel.Height = clb.ItemHeight * Math.Min(8, clb.ItemCount) + 4 + toolbar.Height;
							// This call returns only when the drop-down closes, so the checked
							// items read next reflect the user's final choice.
							edSvc.DropDownControl(dropDownPanel);

							// A fresh collection is built each time, and the original is not
							// modified.
							TrlCollection trls = new TrlCollection();
							foreach (CheckedListBoxItem cbi in clb.CheckedItems)
							{
								trls.Add((ITrl)((BaseListEditor.ListItem)((DevExpress.XtraEditors.Controls.ListBoxItem)cbi).Value).Value);
							}
							// The new value is written straight to the instance as well as
							// returned.
							context.PropertyDescriptor.SetValue(context.Instance, trls);

							// Propagation runs only when there is an instance, and it receives
							// every public property of the instance's type.
							if (context.Instance != null)
							{
								TrlEditor.PropogateChange(context, context.PropertyDescriptor.Name,
									context.Instance.GetType().GetProperties());
							}

							return trls;
						}
						finally
						{
							dropDownPanel.Dispose();
						}
                    }
				}
			}
			// Reached when there is no editor service or no TrlCollectionEditorAttribute.
			return value;
		}
		#endregion
	}
}
