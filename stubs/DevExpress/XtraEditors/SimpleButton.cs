// Stand-in for DevExpress: a push button (a WinForms Button inside) with an image and a dialog result.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : BaseButton, IButtonControl
    {
        protected readonly Button Button;
        ImageLocation imageLocation;

        public SimpleButton()
        {
            Button = new Button { Dock = DockStyle.Fill, UseVisualStyleBackColor = true, TextImageRelation = TextImageRelation.ImageBeforeText };
            Controls.Add(Button);
            Button.Click += (s, e) => OnButtonClick();
            Button.MouseDown += (s, e) => OnMouseDown(e);
            Button.MouseUp += (s, e) => OnMouseUp(e);
            Button.MouseMove += (s, e) => OnMouseMove(e);
            Button.MouseEnter += (s, e) => OnMouseEnter(e);
            Button.MouseLeave += (s, e) => OnMouseLeave(e);
            Button.KeyDown += (s, e) => OnKeyDown(e);
            Button.GotFocus += (s, e) => OnGotFocus(e);
            Size = new Size(75, 23);
        }

        public override string Text { get => base.Text; set { base.Text = value; if (Button != null) Button.Text = value; } }
        public DialogResult DialogResult { get; set; }
        public Image Image { get => Button.Image; set => Button.Image = value; }
        /// <summary>An ImageList or an ImageCollection.</summary>
        public object ImageList { get => imageList; set { imageList = value; Button.ImageList = value as ImageList ?? (value as DevExpress.Utils.ImageCollection)?.ImageList; } }
        object imageList;
        public int ImageIndex { get => Button.ImageIndex; set => Button.ImageIndex = value; }
        /// <summary>
        /// Only MiddleCenter (overlay) and TopCenter (image above) get their own layout here; every
        /// other location puts the image before the text, unlike DevExpress, which places it at the
        /// side or edge named.
        /// </summary>
        public ImageLocation ImageLocation
        {
            get => imageLocation;
            set
            {
                imageLocation = value;
                Button.TextImageRelation = value == ImageLocation.MiddleCenter ? TextImageRelation.Overlay
                    : value == ImageLocation.TopCenter ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            }
        }
        /// <summary>
        /// Only stored: the inner WinForms Button keeps its own look whatever style is set, unlike
        /// DevExpress, which draws the button border in this style.
        /// </summary>
        public BorderStyles ButtonStyle { get; set; }
        public bool AllowFocus { get => Button.TabStop; set => Button.TabStop = value; }

        /// <summary>Runs Click, and sets the form's result when the button has one.</summary>
        protected virtual void OnButtonClick()
        {
            if (DialogResult != DialogResult.None && FindForm() is Form f) f.DialogResult = DialogResult;
            OnClick(EventArgs.Empty);
        }

        /// <summary>The size that fits the caption and image.</summary>
        public Size CalcBestFit(Graphics g)
        {
            var s = Button.GetPreferredSize(Size.Empty);
            return new Size(Math.Max(s.Width, 20), Math.Max(s.Height, Height));
        }

        public void PerformClick() { if (Enabled && Visible) OnButtonClick(); }
        public void NotifyDefault(bool value) => Button.NotifyDefault(value);

        protected override void OnAppearanceChanged()
        {
            base.OnAppearanceChanged();
            if (Button == null) return;
            if (Appearance.Options.UseBackColor) Button.BackColor = Appearance.BackColor;
            if (Appearance.Options.UseForeColor) Button.ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseImage) Button.Image = Appearance.Image;
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (!Button.Focused) Button.Focus(); }
    }
}
