namespace Quest.Toad.Gui.StickerWindow.Containers
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public sealed partial class AnimationContainer
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
