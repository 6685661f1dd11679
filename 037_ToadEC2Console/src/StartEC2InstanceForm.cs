/*
 * Collects the settings for launching EC2 instances from a machine image and, once confirmed,
 * launches them through MachineInstance.RunInstance. The constructor stores the account and
 * region, then fills the image tree from the shared EC2ImageCache, using a background worker to
 * wait if the cache is not yet filled. It then loads key pairs, takes an owner ID from the first
 * security group and lists instance sizes. Focusing a tree node copies that image's fields into
 * the read-only text boxes, and ImageID then drives the launch, the favourite tag and the
 * confirmation text. The radio boxes and the search box rebuild the tree through GetDisplayList,
 * and btnOK_Click validates, confirms, launches, records InstanceID and sets the OK result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Util;
using TelroRia.ModelExtensions;
using Quest.Toad.TreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Processing;
namespace Toad.EC2.Console
{
    public partial class StartEC2InstanceForm : Quest.Toad.Gui.BaseForm
    {
        /// <summary>
        /// Every EC2 call made here gets this account and the region's EndPoint;
        /// BackgroundFillImages also compares them against the cache to decide whether it can be
        /// reused.
        /// </summary>
        private TelroRia.ModelExtensions.AmazonAccount _acct;
        private TelroRia.ModelExtensions.Region _region;

        /// <summary>
        /// Only builds the controls; the public constructor chains here, so InitializeComponent has
        /// run before any list is filled.
        /// </summary>
        private StartEC2InstanceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the OwnerId of the first security group returned for the account, and
        /// GetDisplayList matches it for the My Images view. It is empty when no group is returned.
        /// </summary>
        private string OwnerID
        {
            get;
            set;
        }

        public StartEC2InstanceForm(TelroRia.ModelExtensions.AmazonAccount acct, TelroRia.ModelExtensions.Region region)
            : this()
        {
            _acct = acct;
            _region = region;


            // The image fill may finish later on the worker, while the other three lists are
            // filled before the constructor returns.
            BackgroundFillImages();
            PopulateKeyPairsList();
            PopulateOwnerID();
            PopulateInstanceeSizeList();
        }

        private void BackgroundFillImages()
        {
            // The image cache is static and shared by every instance of this dialog. It is built
            // from the account and region of this dialog when it is null or was built for another
            // account or region; otherwise later dialogs reuse it as it is.
            if (EC2ImageCache.Cache == null || EC2ImageCache.Cache.Account.AccountName != _acct.AccountName || EC2ImageCache.Cache.Region.EndPoint != _region.EndPoint)
            {
                EC2ImageCache.Cache = new EC2ImageCache(_acct, _region);
            }

            if (!(EC2ImageCache.Cache.ImageCacheFilled))
            {
                // The loading panel covers the Images tab until the worker below sees the cache
                // filled.
                Global.BeginInvoke(() =>
                {
                    BringLoadingPanelToFront();
                });

                BackgroundWorker backgroundMinder = new BackgroundWorker();

                // The worker never fills the cache itself. It only polls ImageCacheFilled once a
                // second and has no timeout, so it waits for whatever fills the cache.
                backgroundMinder.DoWork += (sender, args) =>
                {
                    while (!EC2ImageCache.Cache.ImageCacheFilled)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                };

                // BackgroundWorker raises RunWorkerCompleted through the synchronization context
                // captured by RunWorkerAsync, so when the dialog's UI thread starts it, the tree
                // is filled on that thread.
                backgroundMinder.RunWorkerCompleted += (sender, args) =>
                {
                    FillImageListandBringToFront();
                };

                backgroundMinder.RunWorkerAsync();
            }
            else
            {
                FillImageListandBringToFront();
            }
        }



        private void BringLoadingPanelToFront()
        {
            pnlLoading.Dock = DockStyle.Fill;
            pnlLoading.BringToFront();
        }



        /// <summary>
        /// Loads every cached image into the tree, ignoring the radio filters, as one root node per
        /// image with values in column order Manifest, Image ID, Owner Id. It then docks the list
        /// panel and brings it in front of the loading panel.
        /// </summary>
        private void FillImageListandBringToFront()
        {
            ttlImages.Nodes.Clear();
            ttlImages.BeginUnboundLoad();

            foreach (MachineImage image in EC2ImageCache.Cache.Images)
            {
                ttlImages.AppendNode(new object[] { image.ImageLocation, image.ImageId, image.OwnerId }, null);
            }

            ttlImages.EndUnboundLoad();

            pnlImageList.Dock = DockStyle.Fill;
            pnlImageList.BringToFront();
        }

        

        /// <summary>
        /// When the returned list is empty, FirstOrDefault yields null and OwnerID becomes
        /// string.Empty.
        /// </summary>
        private void PopulateOwnerID()
        {
            List<SecurityGroup> siglist = SecurityGroup.GetSecurityGroups(_acct, _region.EndPoint);

            SecurityGroup defaultGroup = siglist.FirstOrDefault();

            OwnerID = defaultGroup != null ? defaultGroup.OwnerId : string.Empty;
        }

        private void PopulateInstanceeSizeList()
        {
            // Adds InstanceType objects ordered by SortOrder. InstanceSize later turns the
            // selection into text with Convert.ToString, and that text is what RunInstance
            // receives.
            lstSize.Properties.Items.AddRange(InstanceType.AllInstanceTypes.OrderBy(it => it.SortOrder).ToArray());
        }

        private void PopulateKeyPairsList()
        {
            // Only key names are stored, sorted alphabetically, so KeyPairName reads EditValue
            // back as a string and gets null when nothing is selected.
            lstKeyPair.Properties.Items.AddRange(KeyPair.GetKeyPairs(_acct, _region.EndPoint).OrderBy(o => o.KeyName).Select(o => o.KeyName).ToArray());
        }

        public string ImageID
        {
            get
            {
                return txtImageID.Text;
            }
            set
            {
                txtImageID.Text = value;
            }
        }

        /// <summary>
        /// Set only by btnOK_Click from the first launched instance, so it stays null if the dialog
        /// is cancelled or the launch is declined.
        /// </summary>
        public string InstanceID
        {
            get;
            private set;
        }

        public string ManifestLocation
        {
            get
            {
                return txtManifestLocation.Text;
            }
            set
            {
                txtManifestLocation.Text = value;
            }
        }

        public string Architecture
        {
            get
            {
                return txtArchitecture.Text;
            }
            set
            {
                txtArchitecture.Text = value;
            }
        }

        public string Platform
        {
            get
            {
                return txtPlatform.Text;
            }
            set
            {
                txtPlatform.Text = value;
            }
        }

        public string KeyPairName
        {
            get
            {
                return lstKeyPair.EditValue as string;
            }
        }

        /// <summary>
        /// Returns the names in list order. The list is filled only by btnAddGroup_Click.
        /// </summary>
        public List<string> SecurityGroupNames
        {
            get
            {
                return lstGroups.Items.Cast<string>().ToList();
            }
        }

        public string InstanceSize
        {
            get
            {
                return Convert.ToString(lstSize.EditValue);
            }
        }

        /// <summary>
        /// Both spin edits are integer-only, with the minimum limited to 1..1024 and the maximum to
        /// 1..4096 by the designer. ValidateForm rejects a minimum above the maximum.
        /// </summary>
        public int MinInstances
        {
            get
            {
                return Convert.ToInt32(seMinInstances.Value);
            }
        }

        public int MaxInstances
        {
            get
            {
                return Convert.ToInt32(seMaxInstances.Value);
            }
        }

        /// <summary>
        /// Validation errors come back as deferred actions in check order: key pair, groups, size,
        /// then min/max. Only the first is invoked, so with no key pair and no group only the key
        /// pair message appears and focus moves to lstKeyPair. Answering No leaves the dialog open
        /// with nothing launched.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            using (Busy busylamp = new Busy())
            {
                List<Action> validationErrors = new List<Action>();

                ValidateForm(validationErrors);

                if (validationErrors.Count == 0)
                {
                    //confirm
                    string confirmationText = Global.GetString(typeof(StartEC2InstanceForm), "Toad is about to start a new Amazon EC2 instance using the machine image with ID \"{0}\". Do you want to continue?", ImageID);

                    DialogResult dr = ConfirmationForm.Show(confirmationText,
                        new ConfCaption(Global.GetString(typeof(StartEC2InstanceForm), "Start Instance")),
                        new ConfButtons(ConfirmationButtons.YesNo),
                        new ConfIcon(MessageBoxIcon.Question));

                    if (dr == DialogResult.Yes)
                    {
                        // Passes MaxInstances before MinInstances. Only the first returned
                        // instance is recorded in InstanceID and named, even if several were
                        // launched.
                        MachineInstance inst = MachineInstance.RunInstance(_acct, _region.EndPoint, ImageID, KeyPairName, SecurityGroupNames, InstanceSize, MaxInstances, MinInstances).FirstOrDefault();
                        InstanceID = inst.InstanceId;
                        // The name is applied after the launch, and only when the text box is not
                        // empty.
                        if (!string.IsNullOrEmpty(txtInstanceName.Text))
                        {
                            inst.ChangeInstanceName(_region.EndPoint, txtInstanceName.Text);
                        }
                        DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    validationErrors.First().Invoke();
                }
            }
        }

        private void ValidateForm(List<Action> validationErrors)
        {

            // Each check adds a closure instead of showing its message at once, so the caller
            // decides how many messages to show.
            if (string.IsNullOrEmpty(lstKeyPair.Text))
            {
                validationErrors.Add(() =>
                {
                    string confirmationText = Global.GetString(typeof(StartEC2InstanceForm), "Cannot start an instance without a key pair.", ImageID);

                    ConfirmationForm.Show(confirmationText,
                        new ConfCaption(Global.GetString(typeof(StartEC2InstanceForm), "Cannot start instance")),
                        new ConfButtons(ConfirmationButtons.OK),
                        new ConfIcon(MessageBoxIcon.Error));

                    lstKeyPair.Focus();
                });
            }

            if (lstGroups.Items.Count == 0)
            {
                validationErrors.Add(() =>
                {
                    string confirmationText = Global.GetString(typeof(StartEC2InstanceForm), "Cannot start an instance without a security group.", ImageID);

                    ConfirmationForm.Show(confirmationText,
                        new ConfCaption(Global.GetString(typeof(StartEC2InstanceForm), "Cannot start instance")),
                        new ConfButtons(ConfirmationButtons.OK),
                        new ConfIcon(MessageBoxIcon.Error));

                    btnAddGroup.Focus();
                });
            }

            if (string.IsNullOrEmpty(lstSize.Text))
            {
                validationErrors.Add(() =>
                {
                    string confirmationText = Global.GetString(typeof(StartEC2InstanceForm), "Cannot start an instance without an instance size.", ImageID);

                    ConfirmationForm.Show(confirmationText,
                        new ConfCaption(Global.GetString(typeof(StartEC2InstanceForm), "Cannot start instance")),
                        new ConfButtons(ConfirmationButtons.OK),
                        new ConfIcon(MessageBoxIcon.Error));

                    lstSize.Focus();
                });
            }

            // Compares the raw decimal values: min 5 with max 3 fails, while equal values pass.
            if (seMinInstances.Value > seMaxInstances.Value)
            {
                validationErrors.Add(() =>
                {
                    string confirmationText = Global.GetString(typeof(StartEC2InstanceForm), "The minimum number of instances field cannot have a value greater than the maximum instances field.", ImageID);

                    ConfirmationForm.Show(confirmationText,
                        new ConfCaption(Global.GetString(typeof(StartEC2InstanceForm), "Minimum field greater than maximum")),
                        new ConfButtons(ConfirmationButtons.OK),
                        new ConfIcon(MessageBoxIcon.Error));

                    seMinInstances.Focus();
                });
            }
        }

        /// <summary>
        /// Reads the Image ID cell of the newly focused node. A null node, as when the tree is
        /// cleared, is ignored.
        /// </summary>
        private void ttlImages_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (e.Node != null)
            {
                DisplayImageFocusedNode(e.Node[colImageID] as string);
            }
        }

        /// <summary>
        /// Acts only while the Images tab is selected and a cache exists. SingleOrDefault throws if
        /// two cached images share the ID. If no image matches, the text boxes keep their previous
        /// values. The favourites button is disabled for images already marked favourite.
        /// </summary>
        private void DisplayImageFocusedNode(string imageid)
        {
            if (EC2ImageCache.Cache != null)
            {
                if (tcMain.SelectedTabPage == tpImages)
                {
                    MachineImage mci = EC2ImageCache.Cache.Images.Where(i => i.ImageId == imageid).SingleOrDefault();

                    if (mci != null)
                    {
                        SetImageText(mci);
                        btnAddToFavourites.Enabled = !mci.IsFavorite;
                    }
                }
            }
        }

        private void SetImageText(MachineImage img)
        {
            txtImageID.Text = img.ImageId;
            txtManifestLocation.Text = img.ImageLocation;
            txtPlatform.Text = img.Platform;
            txtArchitecture.Text = img.Architecture;
        }

        /// <summary>
        /// Location and ID are lowercased before matching the lowercased criteria, but the owner ID
        /// is compared as-is. Empty criteria match every image in the current view. Nothing happens
        /// until the cache is filled.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            string criteria = txtSearch.Text.ToLower();

            if (EC2ImageCache.Cache != null && EC2ImageCache.Cache.ImageCacheFilled)
            {
                var displayList = GetDisplayList();

                ttlImages.Nodes.Clear();
                ttlImages.BeginUnboundLoad();
                foreach (MachineImage image in displayList.Where(img => img.ImageLocation.ToLower().Contains(criteria) ||
                    img.ImageId.ToLower().Contains(criteria) || img.OwnerId.Contains(criteria)))
                {
                    ttlImages.AppendNode(new object[] { image.ImageLocation, image.ImageId, image.OwnerId }, null);
                }
                ttlImages.EndUnboundLoad();
            }
        }

        /// <summary>
        /// Pressing Enter in the search box runs the same search as the button.
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                btnSearch_Click(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Applies a "favorite" tag with an empty value to the current ImageID, then re-reads the
        /// image and replaces it in the cache. The tree and the button state are not refreshed
        /// here, so the Favorites view shows the image only after the next rebuild.
        /// </summary>
        private void btnAddToFavourites_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(ImageID))
            {
                using (Busy busylamp = new Busy())
                {
                    //create and apply the tag to the image
                    Tag tagToApply = TelroRia.ModelExtensions.Tag.NewTag(_acct, "favorite", string.Empty);

                    TelroRia.ModelExtensions.Tag.AddTags(_acct, _region.EndPoint, new List<string>() { ImageID }, new List<Tag>() { tagToApply });
                    //get the updated image
                    MachineImage changedImage = MachineImage.GetImage(_acct, _region.EndPoint, ImageID);
                    EC2ImageCache.Cache.UpdateImage(changedImage);
                }
            }
        }

        /// <summary>
        /// Shared by all three radio boxes. Each call rebuilds the tree from whichever box is
        /// checked at that moment, without applying the search text.
        /// </summary>
        private void chkAllImages_CheckedChanged(object sender, EventArgs e)
        {
            if (EC2ImageCache.Cache != null && EC2ImageCache.Cache.ImageCacheFilled)
            {
                var displayList = GetDisplayList();

                ttlImages.Nodes.Clear();
                ttlImages.BeginUnboundLoad();
                foreach (MachineImage image in displayList)
                {
                    ttlImages.AppendNode(new object[] { image.ImageLocation, image.ImageId, image.OwnerId }, null);
                }
                ttlImages.EndUnboundLoad();
            }
        }

        /// <summary>
        /// Checks All, then My, then Favorites. With none checked, it returns an empty list, so
        /// rebuilds and searches show nothing. The filtered results are lazy and read the cache
        /// when enumerated.
        /// </summary>
        private IEnumerable<MachineImage> GetDisplayList()
        {
            if (chkAllImages.Checked)
            {
                return EC2ImageCache.Cache.Images;
            }
            else if (chkMyImages.Checked)
            {
                return EC2ImageCache.Cache.Images.Where(img => img.OwnerId == OwnerID);
            }
            else if (chkFavorites.Checked)
            {
                return EC2ImageCache.Cache.Images.Where(i => i.IsFavorite);
            }
            else
            {
                return new List<MachineImage>();
            }
        }

        /// <summary>
        /// The picker receives the current names. On OK the list is replaced by the picker's
        /// selection rather than merged, and any other result leaves the list unchanged.
        /// </summary>
        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            IEnumerable<string> currentgroups = lstGroups.Items.OfType<string>();

            SecurityGroupsPicker sgp = new SecurityGroupsPicker(_acct, _region.EndPoint, currentgroups);

            if (sgp.ShowDialog() == DialogResult.OK)
            {
                lstGroups.Items.Clear();
                lstGroups.Items.AddRange(sgp.SecurityGroups.ToArray());
            }
        }
    }
}
