// Stand-in for DevExpress: the buttons of a data navigator, in their order.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraEditors
{
    public class NavigatorButtons
    {
        public NavigatorButtons()
        {
            foreach (NavigatorButtonType t in Enum.GetValues(typeof(NavigatorButtonType)))
            {
                if (t == NavigatorButtonType.Custom) continue;
                var b = new NavigatorButton(t);
                b.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
                All.Add(b);
            }
        }

        internal List<NavigatorButton> All { get; } = new List<NavigatorButton>();
        NavigatorButton Get(NavigatorButtonType t) => All.Find(b => b.ButtonType == t);

        public NavigatorButton First => Get(NavigatorButtonType.First);
        public NavigatorButton PrevPage => Get(NavigatorButtonType.PrevPage);
        public NavigatorButton Prev => Get(NavigatorButtonType.Prev);
        public NavigatorButton Next => Get(NavigatorButtonType.Next);
        public NavigatorButton NextPage => Get(NavigatorButtonType.NextPage);
        public NavigatorButton Last => Get(NavigatorButtonType.Last);
        public NavigatorButton Append => Get(NavigatorButtonType.Append);
        public NavigatorButton Remove => Get(NavigatorButtonType.Remove);
        public NavigatorButton Edit => Get(NavigatorButtonType.Edit);
        public NavigatorButton EndEdit => Get(NavigatorButtonType.EndEdit);
        public NavigatorButton CancelEdit => Get(NavigatorButtonType.CancelEdit);
        /// <summary>How many records PrevPage and NextPage move.</summary>
        public int PageRecordCount { get; set; } = 10;
        public object ImageList { get; set; }

        internal event EventHandler Changed;
    }
}
