/*
 * Shows every tag of one Amazon account in one region endpoint as a flat list and lets the user
 * add, edit or delete tags. The account and endpoint given to the two-argument constructor are
 * kept in fields and passed to every service call. The grid is filled at construction and rebuilt
 * after each change by fetching all tags again. Each row keeps its ResourceTag in the node's Tag,
 * which the edit handler reads, while the delete handler rebuilds the tag from the row's cells. An
 * edit is done as a delete followed by an add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using DevExpress.XtraTreeList.Nodes;

namespace Toad.EC2.Console {
	public partial class ManageTagsDialog : BaseForm {
		/// <summary>
		/// Set only by the two-argument constructor; with the parameterless one it stays null for
		/// every later call.
		/// </summary>
		private AmazonAccount _acct;
		private string _endPoint;

		#region Constructor

		public ManageTagsDialog() {
			InitializeComponent();			
		}

		/// <summary>
		/// Loads the grid at once, so the tag fetch runs before the dialog is shown.
		/// </summary>
		public ManageTagsDialog(AmazonAccount acct, string regionEndPoint)
			: this() {
			_acct = acct;
			_endPoint = regionEndPoint;
			PopulateGrid();
		}		
		#endregion

		#region Methods

		/// <summary>
		/// Clears the grid and refills it from a fresh fetch sorted by resource ID, so each change
		/// made elsewhere shows up only after this runs.
		/// </summary>
		private void PopulateGrid() {
			using (new Busy()) {
				var tags = ResourceTag.GetTags(_acct, _endPoint).OrderBy(t => t.ResourceId);
				ttlTags.Nodes.Clear();
				ttlTags.BeginUnboundLoad();
				foreach (var tag in tags) {						
					// The cell order ID, type, key, value must match the column order set in
					// InitializeComponent, because the delete handler reads cells by column.
					TreeListNode node = ttlTags.AppendNode(
						   new object[]{								
									tag.ResourceId,
									tag.ResourceType,
									tag.Key,
									tag.Value
								}, null);	
					node.Tag = tag;					
				}
				ttlTags.EndUnboundLoad();
			}
		}
		#endregion

		#region Event Methods

		/// <summary>
		/// Passes the keys of all current tags, fetched anew, as the third argument. Cancelling the
		/// form does nothing.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e) {			
			AddTagForm form = new AddTagForm(
				String.Empty,
				ResourceType.None,
				ResourceTag.GetTags(_acct, _endPoint).Select(t => t.Key)
			);
			if (form.ShowDialog() == DialogResult.OK) {
				// After OK, an empty resource ID or key raises an Exception instead of showing a
				// message, and no tag is added.
				if (!String.IsNullOrEmpty(form.ResourceID)) {
					if (!String.IsNullOrEmpty(form.Key)) {							
						try {
							var tag = TelroRia.ModelExtensions.Tag.NewTag(_acct, form.Key, form.Value);									
							TelroRia.ModelExtensions.Tag.AddTags(_acct, _endPoint, new List<String> { form.ResourceID }, new List<TelroRia.ModelExtensions.Tag> { tag });
						}
						catch (TelroRiaException qEx1) {
							// A TelroRiaException from the service is shown in an error box. The
							// grid is reloaded whether the add failed or not.
							string text = Global.GetString(typeof(ManageTagsDialog), "{0}", qEx1.Message);
							ConfirmationForm.Show(text, new ConfParam[] {
							new ConfCaption(Global.GetString(typeof(ManageTagsDialog), "EC2 Error")),
							new ConfButtons(ConfirmationButtons.OK),
							new ConfIcon(MessageBoxIcon.Hand)});
						}
						using (new Busy()) {
							PopulateGrid();
						}
					}
					else throw new Exception(Global.GetString(typeof(ManageTagsDialog), "No key entered for this tag."));
				}
				else throw new Exception(Global.GetString(typeof(ManageTagsDialog), "No resource ID for this tag."));
			}
		}

		private void btnDelete_Click(object sender, EventArgs e) {
			if (ttlTags.FocusedNode!=null) {
				// The tag to delete is rebuilt from the four displayed cells, not taken from
				// node.Tag.
				string id = (string)ttlTags.FocusedNode[colResourceID];
				string type = (string)ttlTags.FocusedNode[colResourceType];
				string key = (string)ttlTags.FocusedNode[colKey];
				string val = (string)ttlTags.FocusedNode[colValue];
				var tag = ResourceTag.NewTag(_acct, id, type, key, val);
				string text = Global.GetString(typeof(ManageTagsDialog), "Are you sure you want to delete this tag ({0})?", id);
				DialogResult dialogResult = ConfirmationForm.Show(text, new ConfParam[] {
				new ConfCaption(Global.GetString(typeof(ManageTagsDialog), "Are you sure?")),
				new ConfButtons(ConfirmationButtons.YesNo),
				new ConfIcon(MessageBoxIcon.Question)});
				if (dialogResult == DialogResult.Yes) {
					// Runs only on Yes; the grid is reloaded afterwards to drop the row.
					ResourceTag.DeleteTag(_acct, _endPoint, tag);
					PopulateGrid();
                }
			}
		}

		private void btnEdit_Click(object sender, EventArgs e) {
			TreeListNode node = ttlTags.FocusedNode;
			if (node != null) {
				var tag = node.Tag as ResourceTag;

				// Parses the stored type string without regard to case. A string that names no
				// ResourceType member throws ArgumentException.
				ResourceType type = (ResourceType)Enum.Parse(typeof(ResourceType), tag.ResourceType, true);
				// Opens the same form as Add, but with an empty key list, then fills it from the
				// focused row's tag.
				AddTagForm form = new AddTagForm(
					String.Empty, type, new String[] { }
				);

				form.ResourceID = tag.ResourceId;
				form.Key = tag.Key;
				form.Value = tag.Value;
				form.SetCaption("Edit Tag");
				if (form.ShowDialog() == DialogResult.OK) {
					if (!String.IsNullOrEmpty(form.ResourceID)) {
						if (!String.IsNullOrEmpty(form.Key)) {
							// Edit is delete-then-add: if adding the new tag fails, the old tag is
							// added back.
							ResourceTag.DeleteTag(_acct, _endPoint, tag);
							try {
								var newTag = TelroRia.ModelExtensions.Tag.NewTag(_acct, form.Key, form.Value);
								// The new tag goes to whatever resource ID the form returns, which
								// may differ from the original row's ID.
								TelroRia.ModelExtensions.Tag.AddTags(_acct, _endPoint, new List<String> { form.ResourceID }, new List<TelroRia.ModelExtensions.Tag> { newTag });
							}
							catch (TelroRiaException qEx1) {
								// The restore uses the original resource ID, key and value, so a
								// failed edit leaves the tag where it was.
								var oldTag = TelroRia.ModelExtensions.Tag.NewTag(_acct, tag.Key, tag.Value);
								TelroRia.ModelExtensions.Tag.AddTags(_acct, _endPoint, new List<String> { tag.ResourceId }, new List<TelroRia.ModelExtensions.Tag> { oldTag });
								string text = Global.GetString(typeof(ManageTagsDialog), "{0}", qEx1.Message);
								ConfirmationForm.Show(text, new ConfParam[] {
								new ConfCaption(Global.GetString(typeof(ManageTagsDialog), "EC2 Error")),
								new ConfButtons(ConfirmationButtons.OK),
								new ConfIcon(MessageBoxIcon.Hand)});
							}
							using (new Busy()) {
								PopulateGrid();
							};
                        }
						else throw new Exception(Global.GetString(typeof(ManageTagsDialog), "No key entered for this tag."));
					}
					else throw new Exception(Global.GetString(typeof(ManageTagsDialog), "No resource ID for this tag."));
                }
			}
		}
		#endregion

		#region Dispose

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
