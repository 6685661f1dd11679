/*
 * Supplies the plugin's icons as two matching parts: a name-to-index map and an image list. Each
 * index in the map must equal the position at which GetImageList adds the matching image. Adding,
 * removing or reordering an image needs the same change in both methods.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Plugin;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    public sealed class MigrationImages : IAssemblyExtension
    {
        /// <summary>
        /// Index n names the image added n-th, counting from zero. For example,
        /// "MissingDataCompareLocal" is 6, which is the seventh image added, target_only.
        /// Dictionary.Add throws if a key is repeated.
        /// </summary>
        public object GetIconsType()
        {
            Dictionary<string, int> theRet = new Dictionary<string, int>();
            theRet.Add("DataCompareAndSyncLocal", 0);
            theRet.Add("NewProjectDataCompareLocal", 1);
            theRet.Add("DataChangeDataCompareLocal", 2);
            theRet.Add("RefreshDataCompareLocal", 3);
            theRet.Add("CheckDataCompareLocal", 4);
            theRet.Add("AdditionalDataCompareLocal", 5);
            theRet.Add("MissingDataCompareLocal", 6);
            theRet.Add("DifferentDataCompareLocal", 7);
            theRet.Add("IdenticalDataCompareLocal", 8);
            theRet.Add("ConflictDataCompareLocal", 9);
            theRet.Add("SynchronizeDataCompareLocal", 10);

            return theRet;
        }

        /// <summary>
        /// Images are added in the exact index order used by GetIconsType. The 32-bit depth keeps
        /// the images' alpha transparency.
        /// </summary>
        public ImageList GetImageList()
        {
            ImageList theRet = new ImageList();

            theRet.ColorDepth = ColorDepth.Depth32Bit;

            theRet.Images.Add(Resources.DataCompareMain);
            theRet.Images.Add(Resources.NewProject);
            theRet.Images.Add(Resources.EditProject);
            theRet.Images.Add(Quest.DataCompare.UI.Properties.Resources.RefreshDataCompareLocal);
            theRet.Images.Add(Resources.CheckUncheck);
            theRet.Images.Add(Quest.DataCompare.UI.Properties.Resources.source_only);
            theRet.Images.Add(Quest.DataCompare.UI.Properties.Resources.target_only);
            theRet.Images.Add(Quest.DataCompare.UI.Properties.Resources.different);
            theRet.Images.Add(Quest.DataCompare.UI.Properties.Resources.equal);
            theRet.Images.Add(Quest.DataCompare.UI.Properties.Resources.conflict1);
            theRet.Images.Add(Quest.DataCompare.UI.Properties.Resources.synchronize_green);
            return theRet;
        }
    }
}
