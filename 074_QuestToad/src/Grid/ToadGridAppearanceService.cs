using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Util.Extensions;


namespace Quest.Toad.Grid
{
    /// <summary>
    /// Singleton-esque service instance which manages all of the DevExpress gridcontrols
    /// created by the application.
    /// </summary>
    public sealed class ToadGridAppearanceService : ISettingsEventSink
    {
        /// <summary>
        /// Created once with the type, which subscribes it to settings notifications for the life
        /// of the process.
        /// </summary>
        private static readonly ToadGridAppearanceService Instance = new ToadGridAppearanceService();
        /// <summary>
        /// Weak references so registering a grid never keeps it from being collected; dead entries
        /// are pruned while scanning.
        /// </summary>
        private readonly List<WeakReference> _gridControls = new List<WeakReference>();

        private ToadGridAppearanceService()
        {
            NotificationManager.AddSubscriber(this);
        }

        /// <summary>
        /// Registers visually-important grid controls with the appearance service so
        /// they appearence can be dynamically updated when somebody makes changes.
        /// </summary>
        public static void RegisterGridControl(GridControl gridControl)
        {
            // Giving the grid control to the service to remember.
            if (Global.InDesignMode)
            {
                // In design mode grids are neither tracked nor styled.
                return;
            }
            Instance.RegisterGridControlInternal(gridControl);
        }

        /// <summary>
        /// Apply appearance settings to specific gridcontrol instance.
        /// </summary>
        /// <param name="gridiew">grid view instance.</param>
        public static void ApplyAppearanceSettings(BaseView gridiew)
        {
            // Assign a gridcontrol the proper settings.
            Instance.ApplyAppearanceSettingsInternal(gridiew);
        }

        private void RegisterGridControlInternal(GridControl gridControl)
        {
            // Throw if they passed in a null reference
            if (gridControl == null)
            {
                throw new ArgumentNullException("gridControl");
            }

            // Lets do a little cleaning as we're iterating the list
            bool contains = false;
            // Scans backwards so RemoveAt does not shift entries still to be visited; the break
            // stops the pruning early once the control is found.
            for (int i = _gridControls.Count - 1; i >= 0; i--)
            {
                WeakReference wRef = _gridControls[i];

                // If the control isn't alive, we don't need to keep a reference
                if (!wRef.IsAlive)
                {
                    _gridControls.RemoveAt(i);
                }

                // If its the one we're looking for, remember which one
                if (ReferenceEquals(wRef.Target, gridControl))
                {
                    contains = true;
                    break;
                }
            }
            // Put it in the list if they didn't have it.
            if (!contains)
            {
                _gridControls.Add(new WeakReference(gridControl));
            }

            // A grid gets the current settings right away, even if it was already registered.
            ApplyAppearanceSettingsInternal(gridControl);
        }

        #region ISettingsEventSink Members

        private void ApplyAppearanceSettings()
        {
            // Backwards for the same reason as at registration; a dead entry's Target is null,
            // which the overload below ignores.
            for (int i = _gridControls.Count - 1; i >= 0; i--)
            {
                WeakReference wRef = _gridControls[i];
                if (!wRef.IsAlive)
                {
                    _gridControls.RemoveAt(i);
                }
                ApplyAppearanceSettingsInternal((GridControl)wRef.Target);
            }
        }

        #endregion

        /// <summary>
        /// Assign a gridcontrol the proper settings.
        /// </summary>
        /// <param name="gridControl">gridcontrol to modify.</param>
        private void ApplyAppearanceSettingsInternal(GridControl gridControl)
        {
            // Null or disposing grids are skipped rather than styled.
            if (gridControl == null || !gridControl.IsNotDisposingOrDisposed())
            {
                return;
            }
            
            // Now lets set it
            BaseView gridView = gridControl.DefaultView;
            ApplyAppearanceSettingsInternal(gridView);
        }

        private void ApplyAppearanceSettingsInternal(BaseView gridView)
        {
            if (gridView == null)
            {
                throw new ArgumentNullException("gridView");
            }

            // Get the settings and font info
            GridSettings settings = GridSettings.Instance;

            //Update the rendererer, if needed
            gridView.GridControl.ForceInitialize();

            // Style the control
            GridStyleSchemeManager.ApplyStyle(settings.StyleScheme, gridView);

            // Set the font for its appearance
            foreach (AppearanceObject appearance in gridView.Appearance)
            {
                // Each appearance gets its own font instance from the settings.
                appearance.Font = (Font)settings.GridFont.CreateFont();
            }

        }

        void ISettingsEventSink.SettingsChanged(object sender, EventArgs args)
        {
            ApplyAppearanceSettings();
        }

        /// <summary>
        /// Nothing to undo here; appearance follows only applied settings.
        /// </summary>
        void ISettingsEventSink.RevertSettings(object sender, EventArgs args)
        {
        }
    }
}
