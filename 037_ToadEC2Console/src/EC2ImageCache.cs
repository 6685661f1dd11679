/*
 * Holds the machine images of one account and region and loads them on a background thread as soon
 * as the object is built. The worker clears the filled flag, fetches every image through
 * MachineImage.GetAllImages with the region's endpoint, and replaces the list. On completion, an
 * error is shown in a dialog. Otherwise the flag is set and Ec2ConsoleObserver is told the cache
 * was refreshed. Images stays null until the first load succeeds, and UpdateImage does nothing
 * until then.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Toad.EC2.Console
{
    public class EC2ImageCache
    {
        #region private members

        private bool _imageCacheFilled;

        private List<MachineImage> _images;

        #endregion

        #region Public members

        public AmazonAccount Account { get; set; }

        public Region Region { get; set; }

        /// <summary>
        /// Lock object taken by the setters of Images and ImageCacheFilled.
        /// </summary>
        private object lockthis = new object();

        public EC2ImageCache(AmazonAccount acct, Region region)
        {
            Account = acct;
            Region = region;
            // The constructor returns at once while loading continues, so Images is still null
            // right after construction.
            RefreshImages();
        }

        /// <summary>
        /// Static slot holding one cache shared across the program, separate from the per-instance
        /// state.
        /// </summary>
        public static EC2ImageCache Cache { get; set; }

        /// <summary>
        ///  all images for a given account and region
        /// </summary>
        public List<MachineImage> Images
        {
            get
            {
                return _images;
            }
            set
            {
                lock (lockthis)
                {
                    _images = value;
                }
            }
        }

        public bool ImageCacheFilled
        {
            get
            {
                return _imageCacheFilled;
            }
            set
            {
                lock (lockthis)
                {
                    _imageCacheFilled = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Removes every image whose ImageId matches the given one, then appends the given image.
        /// At most one entry per id remains, and the replacement moves to the end of the list.
        /// </summary>
        public void UpdateImage(MachineImage image)
        {
            if (_images != null)
            {
                _images.RemoveAll(i => i.ImageId == image.ImageId);
                _images.Add(image);
            }
        }

        /// <summary>
        ///  method for refreshing all images on the server in the current region and account
        /// </summary>
        private void RefreshImages()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                // Cleared first so that, while the fetch runs, readers see the cache as not yet
                // filled.
                ImageCacheFilled = false;
                // ToList forces the whole fetch to run here on the worker thread rather than later
                // when the list is read.
                List<MachineImage> imageList = MachineImage.GetAllImages(Account, Region.EndPoint).ToList(); 
                
                Images = imageList;
            };

            worker.RunWorkerCompleted += (sender, e) =>
            {
                // RunWorkerCompleted fires even when DoWork threw; in that case the error is shown,
                // the cache stays unfilled and no event is raised.
                if (e.Error != null)
                {
                    string msg = Global.GetString(typeof(EC2ImageCache), "{0}", e.Error.Message);
                    ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(EC2ImageCache), "EC2 Error")),
                        new ConfButtons(ConfirmationButtons.OK), new ConfIcon(MessageBoxIcon.Error));
                    return;
                }
                ImageCacheFilled = true;
                // The cache is passed both as sender and as the refreshed cache.
                Ec2ConsoleObserver.FireCachedImagesRefreshed(this, this);
            };

            worker.RunWorkerAsync();
            
        }
    }
}
