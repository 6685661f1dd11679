/*
 * A flow panel of InstanceCard controls that tracks which card is selected through keyboard focus.
 * Adding a card subscribes the panel to its focus, double-click and mouse-down events, and
 * removing it unsubscribes them. SelectedCard reports the focused card, while focus changes
 * trigger repaints so each card can draw its selection state.
 */
using System;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Toad.EC2.Console
{
    public class InstanceCardLayoutPanel : FlowLayoutPanel
    {
        private System.ComponentModel.IContainer components;

        public InstanceCardLayoutPanel()
        {
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            InstanceCard card = e.Control as InstanceCard;
            if (card != null)
            {
                // Only InstanceCard children get these handlers; any other control type is added
                // without them.
                card.GotFocus += new EventHandler(card_GotFocus);
                card.DoubleClick += new EventHandler(card_DoubleClick);
                card.MouseDown += new MouseEventHandler(card_MouseDown);
            }
        }

        void card_MouseDown(object sender, MouseEventArgs e)
        {
            // Focus it so it gets the highlight
            if (e.Button == MouseButtons.Right)
            {
                InstanceCard card = sender as InstanceCard;
                if(card != null)
                {
                    card.Focus();
                }
            }
        }

        /// <summary>
        /// Re-raises a card's double-click as the panel's own DoubleClick, so one subscriber on the
        /// panel hears double-clicks on any card.
        /// </summary>
        void card_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            InstanceCard card = e.Control as InstanceCard;
            if (card != null)
            {
                // Removal with a fresh delegate works because delegates compare equal by target
                // and method, matching the ones added in OnControlAdded.
                card.GotFocus -= new EventHandler(card_GotFocus);
                card.DoubleClick -= new EventHandler(card_DoubleClick);
                card.MouseDown -= new MouseEventHandler(card_MouseDown);
            }

            base.OnControlRemoved(e);
        }

        void card_GotFocus(object sender, EventArgs e)
        {
            // Whenever a card gets focus, go through and re-paint all of the cards.
            // Since we only change the selection border, this is low cost.
            foreach (InstanceCard card in Controls.OfType<InstanceCard>())
            {
                card.Invalidate();
            }
        }

        public InstanceCard SelectedCard
        {
            get
            {
                // Returns null when no card has focus; SingleOrDefault throws if more than one
                // card reports Focused.
                return Controls.OfType<InstanceCard>().Where(c => c.Focused).SingleOrDefault();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing from code and when it has
            // been created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
