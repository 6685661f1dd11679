/*
 * Keeps a bar's font name and size boxes in step with the report designer that is the active
 * document. The selected control's font is shown in the boxes, and a value picked in a box is sent
 * to the designer panel as a font command. Init hooks active-document changes, and each change
 * swaps which designer panel's events are observed. The Populate methods fill the boxes and attach
 * their handlers, and they can run before or after a designer becomes active. All of this state is
 * static and shared.
 */
namespace Quest.Toad.DataReport
{
	using System;
	using System.ComponentModel.Design;
	
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraBars;
	using DevExpress.XtraReports.Native;
	using DevExpress.XtraReports.Design.Commands;
	using DevExpress.XtraReports.UI;
	using DevExpress.XtraReports.UserDesigner;
	
	using Quest.Toad.Notification;
	
	public static class ActionBarFont
	{
		/// <summary>
		/// The active report designer, or null when the active document is not one; font commands
		/// are sent only while it is set.
		/// </summary>
		private static ReportDesignerForm form;
		
		private static BarEditItem fontSizeItem;
		private static BarEditItem fontNameItem;
		
		/// <summary>
		/// Fills the size list from the designer's standard sizes and then shows the size of the
		/// current selection, if any.
		/// </summary>
		public static void PopulateSizeList(BarEditItem item, RepositoryItemComboBox comboRepository)
		{
			fontSizeItem = item;
			
			comboRepository.EditValueChanged += new EventHandler(comboRepository_FontSize);
			
			foreach(byte size in FormattingCommands.FontSizeSet)
			{
				comboRepository.Items.Add(size);
			}
			
			Panel_SelectionChanged(null, null);
		}
		
		public static void PopulateFontList(BarEditItem item, RepositoryItemComboBox comboRepository)
		{
			fontNameItem = item;
			
			comboRepository.EditValueChanged += new EventHandler(comboRepository_FontName);
			
			foreach(System.Drawing.FontFamily family in System.Drawing.FontFamily.Families)
			{
				comboRepository.Items.Add(family.Name);
			}
			
			Panel_SelectionChanged(null, null);
		}
		
		/// <summary>
		/// Applies the chosen family to the designer's current selection.
		/// </summary>
		private static void comboRepository_FontName(object sender, System.EventArgs e)
		{
			if(form != null)
			{
				form.Panel.ExecCommand(ReportCommand.FontName, new Object[] { fontNameItem.EditValue });
			}
		}
		
		private static void comboRepository_FontSize(object sender, System.EventArgs e)
		{
			if(form != null)
			{
				form.Panel.ExecCommand(ReportCommand.FontSize, new Object[] { fontSizeItem.EditValue });
			}
		}
		
		/// <summary>
		/// Moves the panel subscriptions from the previous designer to the new one, so only the
		/// active designer drives the boxes, then refreshes them from its selection.
		/// </summary>
		private static ReportDesignerForm Form
		{
			set
			{
				if (form != null)
				{
					form.Panel.ComponentChanged -= Panel_ComponentChanged;
					form.Panel.SelectionChanged -= Panel_SelectionChanged;
				}
				
				form = value;
				
				if (form != null)
				{
					form.Panel.ComponentChanged += Panel_ComponentChanged;
					form.Panel.SelectionChanged += Panel_SelectionChanged;
					Panel_SelectionChanged(null, new EventArgs());
				}
			}
		}
		
		/// <summary>
		/// Skips the initial sync when the main form does not exist yet, because
		/// CurrentDocumentChanged reads its active document.
		/// </summary>
		public static void Init()
		{
			NotificationManager.CurrentDocumentChangedEvent += CurrentDocumentChanged;
			
			if (Toad.Util.Global.MainForm != null)
			{
				CurrentDocumentChanged(null, null);
			}
		}
		
		private static void CurrentDocumentChanged(object sender, EditControlEventArgs args)
		{
			Form = Toad.Util.Global.MainForm.ActiveDocument as ReportDesignerForm;
		}
		
		/// <summary>
		/// Reacts only to changes of a control's Font member, so font edits made outside the boxes
		/// are shown in them as well.
		/// </summary>
		private static void Panel_ComponentChanged(object sender, System.ComponentModel.Design.ComponentChangedEventArgs e)
		{
			if (e.Component is XRControl && e.Member != null && e.Member.Name.Equals("Font"))
			{
				UpdateFont((e.Component as XRControl).Font);
			}
		}
		
		/// <summary>
		/// Only the primary selection is shown; with no selection, or one that is not a report
		/// control, the boxes keep their values.
		/// </summary>
		private static void Panel_SelectionChanged(object sender, EventArgs e)
		{
			if (form != null)
			{
				ISelectionService selectionService = form.Panel.GetService(typeof(ISelectionService)) as ISelectionService;
				if (selectionService != null)
				{
					object primarySelection = selectionService.PrimarySelection;
					XRControl control = primarySelection as XRControl;
					if (control != null)
					{
						UpdateFont(control.Font);
					}
				}
			}
		}
		
		/// <summary>
		/// The size is written as text, so a 9.75-point font shows "9.75".
		/// </summary>
		private static void UpdateFont(System.Drawing.Font font)
		{
			if(fontNameItem != null)
				fontNameItem.EditValue = font.FontFamily.Name;
			if(fontSizeItem != null)
				fontSizeItem.EditValue = font.Size.ToString();
		}
	}
} // Namespace
