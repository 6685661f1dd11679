/*
 * Lists the regions returned by Region.GetSimpleDBRegions in a two-column list and returns the
 * focused one through SelectedRegion once OK is pressed. The constructor that takes an account
 * fetches the list and keeps it in _regions. SelectedRegion then matches the focused row's region
 * name against that list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.Processing;
using DevExpress.Utils;

namespace Toad.EC2.Console {
	public partial class SelectRegionDialog : BaseForm {

		#region Constructor

		public SelectRegionDialog() {
			InitializeComponent();
		}

		public SelectRegionDialog(AmazonAccount account)
			: this() {
			using (new Busy()) {
				_regions = TelroRia.ModelExtensions.Region.GetSimpleDBRegions().ToList();		
				if (_regions != null) {
					ttlRegions.Nodes.Clear();

					foreach (Region r in _regions) {
						ttlRegions.BeginUnboundLoad();
						ttlRegions.AppendNode(
							new object[] {
								r.RegionName,
								r.EndPoint
							},
						null);
						ttlRegions.EndUnboundLoad();
					}
				}
			}
		}
		#endregion 

		#region Properties

		public Region SelectedRegion {
			get {
				if (_regions != null) {
					// Matches on region name only: SingleOrDefault gives null when no region
					// matches and throws when two regions share the name.
					String name = ttlRegions.FocusedNode[colRegionName].ToString();
					return _regions.Where(r => r.RegionName.Equals(name)
					).SingleOrDefault();
				}
				return null;
			}
		}

		#endregion

		#region Methods
		#endregion

		#region Event Methods

		private void btnOK_Click(object sender, EventArgs e) {
			// Setting DialogResult closes the modal dialog with OK, so callers can then read
			// SelectedRegion.
			DialogResult = DialogResult.OK;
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

		/// <summary>
		/// Filled only by the account constructor; with the parameterless constructor it stays
		/// null, so SelectedRegion returns null.
		/// </summary>
		private List<Region> _regions;
	}
}
