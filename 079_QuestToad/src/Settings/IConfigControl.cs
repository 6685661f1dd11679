/*
 * Config control contract: a localizable Caption, SaveConfig, and a tooltip for a given control.
 * ISettingsDefaults takes an object to copy defaults from.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Toad.Settings
{
    public interface IConfigControl
    {
        [Localizable(true)]
        string Caption { get; set; }

        void SaveConfig();

        string GetToolTip(Control control);
    }

    public interface ISettingsDefaults
    {
        void CopyDefaults(object defaultObject);
    }
}
