/*
 * Hosts a text diff viewer as an MDI document and provides static entry points that open or reuse
 * such documents. Each factory builds a DiffForm, whose constructor creates a DiffControl filling
 * the form, then feeds that control files, strings or resource source and registers the form with
 * Global.MainForm. The navigation and swap commands act on whichever document is active, falling
 * back to a GridDiffForm when the active document is not a DiffForm. Refresh is always enabled and
 * is passed on to the DiffControl.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Diff;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System.Data;
using Quest.Toad.Gui;
using DevExpress.XtraEditors;
using Quest.Toad.Exceptions;
using Quest.Toad.Diff.Grid;

namespace Quest.Toad.Diff
{
    public sealed class DiffForm : DocumentForm
    {
        #region fields

        /// <summary>
        /// diff control
        /// </summary>
        private DiffControl diffControl;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Gets DiffControl
        /// </summary>
        public DiffControl DiffControl
        {
            get
            {
                return diffControl;
            }
        }

        #endregion

        #region ctor

        public DiffForm()
        {
            InitializeComponent();

            //  give it the default document group
            DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.Other;

            //  create diff control
            diffControl = new DiffControl();
            // Setting Parent adds the control to this form's Controls, so the form's disposal also
            // disposes it; Fill docking makes it cover the whole client area.
            diffControl.Parent = this;
            diffControl.Dock = DockStyle.Fill;

            //  default caption
            Caption = Global.GetString(typeof(DiffForm), "Diff Viewer");

            //  help topic
            helpTopicProvider.SetHelpTopic(this, "Diff_Viewer\\Compare_Differences_in_Files.htm");
        }

        #endregion

        #region helper methods

        /// <summary>
        /// The comparison runs before the form is registered with the main form, so the document is
        /// already populated when added; the form is returned so the caller can work with it
        /// further.
        /// </summary>
        public static DiffForm CompareFiles(string fileNameA, string fileNameB)
        {
            DiffForm diffForm = new DiffForm();
            diffForm.DiffControl.CompareFiles(fileNameA, fileNameB);

            // add form to mdi
            Global.MainForm.AddDocument(diffForm);

            return diffForm;
        }

        public static DiffForm CompareStrings(string stringA, string stringB)
        {
            // Both sides get empty descriptions.
            return CompareStrings(stringA, "", stringB, "");
        }

        public static DiffForm CompareStrings(string stringA, string descA, string stringB, string descB)
        {
            DiffForm diffForm = new DiffForm();
            diffForm.DiffControl.CompareStrings(stringA, descA, stringB, descB);

            // add form to mdi
            Global.MainForm.AddDocument(diffForm);

            return diffForm;
        }

        public static DiffForm CompareStrings(string stringA, string descA, string stringB, string descB, string languageKey)
        {
            DiffForm diffForm = new DiffForm();

            // The language key is applied to the control before CompareStrings loads the content.
            diffForm.DiffControl.SetSyntaxLanguage(languageKey);
            diffForm.DiffControl.CompareStrings(stringA, descA, stringB, descB);

            // add form to mdi
            Global.MainForm.AddDocument(diffForm);

            return diffForm;
        }

        public static DiffForm CompareTrls(ITrl trlA, ITrl trlB)
        {
            // trlA must expose source, so a null trlA also fails here and throws; trlB may be
            // null, but if given it must expose source too.
            if (!(trlA is ITrlSource) || (trlB != null && !(trlB is ITrlSource)))
            {
                throw new BaseException(Global.GetString(typeof(DiffForm), "Cannot retrieve the source code for the selected object."));
            }
            // isReady stays true only when the active document is already a DiffForm and no second
            // resource is given; only then is the existing form reused instead of a new one being
            // created and registered.
            bool isReady = true;
            DiffForm diffForm = Global.MainForm.ActiveDocument as DiffForm;
            if (diffForm == null || trlB != null)
            {
                // create and add form to mdi
                diffForm = new DiffForm();
                Global.MainForm.AddDocument(diffForm);
                isReady = false;
            }

            if (isReady && trlB == null)
            {
                // With one resource and an open diff viewer, its recreated source and name are
                // passed to AddRightSideString of the existing form, and no new comparison is
                // started.
                diffForm.DiffControl.AddRightSideString(((ITrlSource)trlA).RecreateSource, trlA.Name);
                return diffForm;
            }
            else
            {
                // Without a second resource, trlA is compared against an empty string labelled
                // with the localized text "Unspecified".
                string sideBSource = trlB != null ? ((ITrlSource)trlB).RecreateSource : String.Empty;
                string sideBName = trlB != null ? trlB.Name : Global.GetString(typeof(DiffForm), "Unspecified");
                diffForm.DiffControl.CompareStrings(((ITrlSource)trlA).RecreateSource, trlA.Name, sideBSource, sideBName);
            }

            return diffForm;
        }

        /// <summary>
        /// Compares the source of up to two selected resources.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="trls">Selected resources; only those with source are used.</param>
        public static void CompareTrls(object sender, ITrl[] trls)
        {
            // A null array does nothing.
            if (trls != null)
            {
                // Holds up to two resources that expose source; unused slots stay null and are
                // passed on as null.
                ITrl[] trl = new ITrl[2];

                int i = 0;
                foreach (ITrl current in trls)
                {
                    // process only relevant (TRL with ITrlSource) items
                    if (!(current is ITrlSource))
                        continue;
                    // A third resource with source ends the method without comparing anything, so
                    // only selections with one or two such items go on.
                    if (i >= 2)
                        return;
                    trl[i++] = current;
                }

                // For a selection [n, a, b] where n has no source, a is compared with b; for [a]
                // alone, trl[1] is null, so a goes to the active diff viewer or to a new form
                // against an empty side.
                CompareTrls(trl[0], trl[1]);
            }
        }

        #endregion

        #region DocumentForm methods

        public override void UpdateStatus()
        {
			// Refresh is offered whenever the form's status is updated.
			CanRefresh = true;
        }

		public override void DoRefresh()
		{
			// Refreshing delegates to the control's RefreshDiffs for the content it already holds.
			diffControl.RefreshDiffs();
		}

        /// <summary>
        /// Dispatches on the active MDI document: a DiffForm steps its control, a GridDiffForm
        /// steps itself, and any other document is ignored; PrevDiff and SwapSides use the same
        /// dispatch.
        /// </summary>
        public static void NextDiff()
        {
            DiffForm diffForm = Global.MainForm.ActiveDocument as DiffForm;

            if (diffForm != null)
            {
                diffForm.diffControl.NextDiff();
            }
            else
            {
                // See if we can do the same for GridDiffForms.
                GridDiffForm gridDiffForm = Global.MainForm.ActiveDocument as GridDiffForm;
                if (gridDiffForm != null)
                    gridDiffForm.NextDiff();
            }
        }

        public static void PrevDiff()
        {
            DiffForm diffForm = Global.MainForm.ActiveDocument as DiffForm;

            if (diffForm != null)
            {
                diffForm.diffControl.PrevDiff();
            }
            else
            {
                // See if we can do the same for GridDiffForms.
                GridDiffForm gridDiffForm = Global.MainForm.ActiveDocument as GridDiffForm;
                if (gridDiffForm != null)
                    gridDiffForm.PrevDiff();
            }
        }

        public static void SwapSides()
        {
            DiffForm diffForm = Global.MainForm.ActiveDocument as DiffForm;
            if (diffForm != null)
            {
                diffForm.diffControl.SwapSides();
            }
            else
            {
                // See if we can do the same for GridDiffForms.
                GridDiffForm gridDiffForm = Global.MainForm.ActiveDocument as GridDiffForm;
                if (gridDiffForm != null)
                    gridDiffForm.SwapSides();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container is disposed only on explicit disposal; diffControl, as a
            // child control, is disposed with the form by the base class.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		#endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            // 
            // DiffForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
