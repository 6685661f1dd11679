/*
 * Reads one extra placement of an action from a single XML element: optional toolbar and menu
 * locations, a name and a visibility flag. Only the constructor sets the two locations and
 * Visible, so they stay fixed afterwards; Name alone can be reassigned.
 */
using System.Xml;
namespace Quest.Toad.ActionManagement
{
    #region ActionExtraLocation

    public sealed class ActionExtraLocation
    {
        ActionLocation popupMenuLocation;
        ActionLocation toolbarLocation;
        string name;
        bool visible;

        public ActionLocation PopupMenuLocation
        {
            get { return popupMenuLocation; }
        }

        public ActionLocation ToolbarLocation
        {
            get { return toolbarLocation; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Visible
        {
            get { return visible; }
        }

        public ActionExtraLocation(XmlElement elem)
        {
            string location = elem.GetAttribute("ToolbarLocation");
            // XmlElement.GetAttribute returns an empty string for a missing attribute, so an
            // absent or empty ToolbarLocation leaves toolbarLocation null; the same holds for
            // MenuLocation below.
            if (location != null && location.Length > 0)
            {
                toolbarLocation = new ActionLocation(location);
            }

            location = elem.GetAttribute("MenuLocation");
            if (location != null && location.Length > 0)
            {
                popupMenuLocation = new ActionLocation(location);
            }

            this.name = elem.GetAttribute("Name");
            // Visible defaults to true: only the exact value "No" hides the item, while a missing,
            // empty or lowercase "no" all count as visible.
            this.visible = (elem.GetAttribute("Visible") != "No");
        }
    }

    #endregion
}
