/*
 * Snapshots every ControlStyles flag of a control through the supplied getter delegate, and later
 * writes back the saved values. The constructor takes the first snapshot at once. Restore compares
 * each saved flag with its current value, rewrites only the ones that differ, and then calls the
 * update delegate once if anything changed.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;


namespace Quest.Toad.Gui.StickerWindow.Animations
{
    internal sealed class ControlStyleHolder
    {
        private Dictionary<ControlStyles, Boolean> m_saveState;
        private readonly Func<ControlStyles, Boolean> m_getStyle;
        private readonly Action<ControlStyles, Boolean> m_setStyle;
        private readonly Action m_updateStyles;

        public ControlStyleHolder(Func<ControlStyles, Boolean> getStyle, Action<ControlStyles, Boolean> setStyle, Action updateStyles)
        {
            if (ReferenceEquals(setStyle, null))
            {
                throw new ArgumentNullException("setStyle");
            }

            if (ReferenceEquals(getStyle, null))
            {
                throw new ArgumentNullException("getStyle");
            }

            m_getStyle = getStyle;
            m_setStyle = setStyle;
            m_updateStyles = updateStyles;
            Save();
        }


        public void Save()
        {
            // Each call replaces the dictionary, so a second Save discards the earlier snapshot.
            m_saveState = new Dictionary<ControlStyles, Boolean>();
            foreach (ControlStyles style in Enum.GetValues(typeof(ControlStyles)))
            {
                m_saveState.Add(style, m_getStyle.Invoke(style));
            }
        }

        public void Restore()
        {
            // Collects whether any flag was rewritten, so updateStyles runs at most once per
            // Restore and not at all when nothing differs.
            Boolean updateStyle = false;
            foreach (var styleKeyValue in m_saveState)
            {
                if (m_getStyle.Invoke(styleKeyValue.Key) != styleKeyValue.Value)
                {
                    m_setStyle.Invoke(styleKeyValue.Key, styleKeyValue.Value);
                    updateStyle = true;
                }
            }
            if (updateStyle)
            {
                m_updateStyles.Invoke();
            }
        }
    }
}
