using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Toad.Controls
{
    /// <summary>
    /// Extender provider that attaches a help file and a help topic to controls.
    /// </summary>
    [ProvideProperty("HelpFile", typeof(Control))]
    [ProvideProperty("HelpTopic", typeof(Control))]
    public sealed class HelpTopicProvider : Component, IExtenderProvider
    {
        /// <summary>
        /// Settings per control, keyed by the control instance. Getters create entries; only
        /// SetHelpTopic with an empty value removes them.
        /// </summary>
        private Hashtable properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpTopicProvider"/> class.
        /// </summary>
        public HelpTopicProvider()
        {
            properties = new Hashtable();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpTopicProvider"/> class.
        /// </summary>
        /// <param name="parent">The container.</param>
        public HelpTopicProvider(IContainer parent)
            : this()
        {
            // Adding itself to the container lets the container dispose this component together
            // with it.
            parent.Add(this);
        }

        /// <summary>
        /// Gets the help topic.
        /// </summary>
        [Description("The help topic associated with this control")]
        [Category("Help")]
        public string GetHelpTopic(Control control)
        {
            // Reading creates and stores an empty entry when the control has none. A null control
            // throws, because Hashtable rejects null keys.
            return EnsurePropertiesExists(control).HelpTopic;
        }

        /// <summary>
        /// Sets the help topic; an empty value removes the stored settings of the control.
        /// </summary>
        public void SetHelpTopic(Control control, string value)
        {
            if (control == null)
                return;

            if (value != null && value.Length > 0)
            {
                EnsurePropertiesExists(control).HelpTopic = value;
                return;
            }
            // A null or empty topic drops the control's whole entry, including any HelpFile set
            // for it.
            properties.Remove(control);
        }

        /// <summary>
        /// Gets the help file.
        /// </summary>
        [Category("Help")]
        [Description("The help file associated with this control")]
        public string GetHelpFile(Control control)
        {
            return EnsurePropertiesExists(control).HelpFile;
        }

        /// <summary>
        /// Sets the help file.
        /// </summary>
        public void SetHelpFile(Control control, string value)
        {
            // Unlike SetHelpTopic, an empty value is ignored here: the previous HelpFile stays and
            // no entry is removed.
            if (value != null && value.Length > 0 && control != null)
                EnsurePropertiesExists(control).HelpFile = value;
        }

        private Properties EnsurePropertiesExists(object key)
        {
            var props = (Properties)properties[key];
            if (props == null)
            {
                props = new Properties();
                properties[key] = props;
            }
            return props;
        }

        /// <summary>
        /// Any Control can be extended, which matches the ProvideProperty attributes on the class.
        /// </summary>
        bool IExtenderProvider.CanExtend(object o)
        {
            return o is Control;
        }

        private sealed class Properties
        {
            public string HelpTopic;
            public string HelpFile;

            public Properties()
            {
                // Getters for a control without settings return empty strings, never null.
                HelpTopic = "";
                HelpFile = "";
            }
        }
    }
}
