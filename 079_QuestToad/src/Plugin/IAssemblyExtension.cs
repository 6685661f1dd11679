/*
 * Lets an assembly supply an object for its icons type and an ImageList.
 */
using System.Windows.Forms;

namespace Quest.Toad.Plugin
{
    public interface IAssemblyExtension
    {
        object GetIconsType();
        ImageList GetImageList();
    }
}
