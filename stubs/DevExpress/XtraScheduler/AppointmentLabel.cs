// Stand-in for DevExpress: a label (colour and name) an appointment's LabelId picks.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraScheduler
{
    /// <summary>
    /// Each default label's display name here is its colour's name, unlike DevExpress, whose
    /// default labels have descriptive names.
    /// </summary>
    public class AppointmentLabel
    {
        public AppointmentLabel(Color color, string name) { Color = color; DisplayName = name; }
        public Color Color { get; set; }
        public string DisplayName { get; set; }
    }

    public class AppointmentLabelCollection : List<AppointmentLabel>
    {
        public AppointmentLabelCollection()
        {
            foreach (var c in new[] { Color.White, Color.Salmon, Color.LightSkyBlue, Color.LightGreen, Color.Khaki, Color.Orange,
                                      Color.Plum, Color.PaleTurquoise, Color.Tan, Color.LightSteelBlue, Color.Yellow })
                Add(new AppointmentLabel(c, c.Name));
        }
    }
}
