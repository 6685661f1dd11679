/*
 * Draws a workflow activity in the designer as its image centred above its text, and offers a
 * context verb that saves the activity as a reusable template. Layout measures the text and sizes
 * a box around image and text; paint reuses that stored text size, so it relies on a layout having
 * run first. Derived designers set ActivityImage, for example in their constructor, and may
 * override ActivityText, which defaults to the activity's name. Double-clicking opens the
 * properties window of the active automation document.
 */
namespace Quest.Toad.Workflow.Activities
{
    using System;
    using System.Text;
    using System.Drawing;

    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Workflow.ComponentModel;
    using System.Workflow.ComponentModel.Design;
    using System.Drawing.Drawing2D;
    using System.Workflow.ComponentModel.Compiler;

    using Quest.Toad.Workflow.UI;
    using Quest.Toad.Automation;
    using Quest.Toad.Util;
    using Quest.Toad.Properties;
    using Quest.Toad.Settings;

    using Quest.Toad.Gui.Dialogs;

    /// <summary>
    /// Base designer that draws an activity as its image with the activity text below it.
    /// </summary>
    public class BaseActivityDesigner : ActivityDesigner
    {
        private const int CONTAINER_BORDER_WIDTH = 3;
        /// <summary>
        /// Text size measured in OnLayoutSize and read back by OnPaint to centre and place the
        /// text.
        /// </summary>
        private Size textSize = new Size();
        private ActivityDesignerVerbCollection verbs;

        public BaseActivityDesigner()
            : base()
        {
        }

        public Image ActivityImage { get; set; }

        public virtual string ActivityText
        {
            get { return this.Activity.Name; }
        }

        static Font titleFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);

        protected override Size OnLayoutSize(ActivityDesignerLayoutEventArgs e)
        {
            this.textSize = e.Graphics.MeasureString(this.ActivityText, titleFont).ToSize();

            // ActivityImage must be set before layout, since its size is read here.
            Size size = this.ActivityImage.Size;

            // Width is the wider of image and text plus a 3-pixel border on each side; height
            // stacks border, image, a 5-pixel gap, text and border. Example: a 32x32 image and
            // text measuring 50x13 give 3+50+3 = 56 wide and 3+32+5+13+3 = 56 high.
            return new Size(
                BaseActivityDesigner.CONTAINER_BORDER_WIDTH
                + ((size.Width >= this.textSize.Width) ? size.Width : this.textSize.Width)
                + BaseActivityDesigner.CONTAINER_BORDER_WIDTH,
                BaseActivityDesigner.CONTAINER_BORDER_WIDTH
                + size.Height
                + 5
                + this.textSize.Height
                + BaseActivityDesigner.CONTAINER_BORDER_WIDTH);
        }

        protected override void OnPaint(ActivityDesignerPaintEventArgs e)
        {
            Rectangle activityBounds = new Rectangle(Location.X, Location.Y, Size.Width, Size.Height);
            e.Graphics.FillRectangle(Brushes.Transparent, activityBounds);

            // Centred horizontally: in a 56-wide box a 32-wide image starts 12 pixels in, and 3
            // pixels below the top.
            Rectangle imageRect = new Rectangle((activityBounds.X + (this.Size.Width - this.ActivityImage.Width) / 2), activityBounds.Y + BaseActivityDesigner.CONTAINER_BORDER_WIDTH,
                ActivityImage.Width, ActivityImage.Height);
            
            e.Graphics.DrawImage(this.ActivityImage, imageRect,new Rectangle(Point.Empty, this.ActivityImage.Size), GraphicsUnit.Pixel);

            // Text sits below the image and the 5-pixel gap, centred the same way; in the example
            // above it starts at x+3, y+40.
            Rectangle textRectangle = new Rectangle((activityBounds.X + (activityBounds.Width - this.textSize.Width) / 2), activityBounds.Y + BaseActivityDesigner.CONTAINER_BORDER_WIDTH + this.ActivityImage.Size.Height + 5,
                this.textSize.Width, this.textSize.Height);

            e.Graphics.DrawString(ActivityText, titleFont, Brushes.Black, textRectangle.X, textRectangle.Y);
        }

        protected override ActivityDesignerVerbCollection Verbs
        {
            get
            {
                // Rebuilt on every read, so the list follows the activity's current type.
                this.CreateActivityVerbs();
                return this.verbs;
            }
        }

        /// <summary>
        /// Empty overrides keep the base designer's handling of moves and hovers from running.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
        }

        protected override void OnMouseHover(MouseEventArgs e)
        {
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (Global.MainForm.ActiveDocument is AutomationForm automation)
            {
                automation.ShowPropertiesWindow();
            }
        }


        private void CreateActivityVerbs()
        {
            this.verbs = new ActivityDesignerVerbCollection();

            this.verbs.Clear();

            // Only activity types carrying SnippetAttribute directly (inherited attributes are not
            // searched) get the template verb; others get an empty list.
            if (this.Activity.GetType().GetCustomAttributes
                (typeof(SnippetAttribute), false).Length > 0)
            {
                this.verbs.Add(new ActivityDesignerVerb(this,
                    DesignerVerbGroup.View, "Save As Template", new EventHandler(OnSaveAsSnippet)));
            }
        }

        private void OnSaveAsSnippet(object sender, EventArgs e)
        {
            string snippetName = LineInputForm.Show(Quest.Toad.Util.Global.ApplicationTitle, Quest.Toad.Util.Global.GetString(typeof(BaseActivityDesigner), "Enter template name"),string.Empty);

            // A null or empty name, as from cancelling the prompt, saves nothing.
            if (!string.IsNullOrEmpty(snippetName))
            {
                ISnippetManagerService snippetManager = (ISnippetManagerService)GetService(typeof(ISnippetManagerService));

                // An existing name needs a Yes answer to be overwritten; any other answer leaves
                // the stored template as it was.
                if (snippetManager.SnippetExists(snippetName))
                {
                    string message = Global.GetString(typeof(BaseActivityDesigner), "Template \"{0}\" already exists. Overwrite?");

                    DialogResult result = Gui.Confirmations.ConfirmationForm.Show(Util.Global.MainForm.ActiveDocument, Gui.Confirmations.ConfirmationButtons.YesNo, System.Drawing.SystemIcons.Warning, Util.Global.ApplicationTitle, string.Format(message, snippetName));
                    if (result != DialogResult.Yes)
                        return;
                }

                snippetManager.AddSnippet(this.Activity, snippetName);
                snippetManager.RefreshSnippets();
            }
        }
    }
}
