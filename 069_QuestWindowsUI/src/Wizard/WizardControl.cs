/*
 * Base UserControl for wizard steps. It implements IWizardControl with stored properties and
 * virtual defaults: a step is valid, can take focus, shows the caption banner and is not owner
 * drawn. The selection calls made by the form are forwarded to matching events. OnChanged marks
 * the step changed and raises StateChangedInternal before StateChanged, so internal listeners act
 * before public ones.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard
{
	/// <summary>
	/// Base of the wizard steps. A step is valid and shows the form's caption banner unless it
	/// overrides IsValid and HasCaptionBanner; an owner-drawn step gets the panel without padding.
	/// </summary>
	public class WizardControl : UserControl, IWizardControl
	{
		private string m_stepName = string.Empty;
		private string m_caption = string.Empty;
		private string m_bannerCaption = string.Empty;
		private string m_bannerText = string.Empty;
		private string m_helpPageName = string.Empty;
		private Image m_topBanner = null;
		private IWizardForm m_wizardForm = null;
		/// <summary>
		/// Set by OnChanged and never reset in this class.
		/// </summary>
		private bool m_changed = false;

		public event WizardControlEventHandler StateChanged;
		public event WizardControlEventHandler StateChangedInternal;
		public event WizardControlEventHandler FirstSelect;
		public event WizardControlEventHandler Selected;
		public event WizardControlEventHandler Deselecting;
		public event WizardControlEventHandler Deselected;

		public string StepName
		{
			get { return m_stepName; }
			set { m_stepName = value; }
		}

		public string Caption
		{
			get { return m_caption; }
			set { m_caption = value; }
		}

		public string BannerCaption
		{
			get { return m_bannerCaption; }
			set { m_bannerCaption = value; }
		}

		public string BannerText
		{
			get { return m_bannerText; }
			set { m_bannerText = value; }
		}

		public string HelpPageName
		{
			get { return m_helpPageName; }
			set { m_helpPageName = value; }
		}

		/// <summary>
		/// Null shows the form's own banner.
		/// </summary>
		public Image TopBanner
		{
			get { return m_topBanner; }
			set { m_topBanner = value; }
		}

		public IWizardForm WizardForm
		{
			get { return m_wizardForm; }
			set { m_wizardForm = value; }
		}

		/// <summary>
		/// True once the step has reported a change through OnChanged.
		/// </summary>
		public bool Changed
		{
			get { return m_changed; }
		}

		/// <summary>
		/// HasBanner and OwnerDraw read the protected virtuals, so subclasses override those
		/// methods rather than these properties.
		/// </summary>
		public bool HasBanner
		{
			get { return HasCaptionBanner(); }
		}

		public bool OwnerDraw
		{
			get { return IsOwnerDraw(); }
		}

		public virtual OwnerDrawMode OwnerDrawMode
		{
			get { return OwnerDrawMode.UserArea; }
		}

		public virtual bool NoFocus
		{
			get { return false; }
		}

		protected virtual bool IsOwnerDraw()
		{
			return false;
		}

		protected virtual bool HasCaptionBanner()
		{
			return true;
		}

		public virtual bool IsValid()
		{
			return true;
		}

		/// <summary>
		/// The default ignores the mode and uses the parameterless check, so a step that overrides
		/// only IsValid() applies it both when it is left and when the wizard finishes.
		/// </summary>
		public virtual bool IsValid(ValidationMode mode)
		{
			return IsValid();
		}

		public virtual void SetFocus()
		{
			// Focuses the first tab-stop child, nested controls included, without wrapping around.
			SelectNextControl(null, true, true, true, false);
		}

		/// <summary>
		/// OnFirstSelect creates its own event arguments; the other selection calls pass on the
		/// form's arguments.
		/// </summary>
		public virtual void OnFirstSelect()
		{
			if(FirstSelect != null)
				FirstSelect(this, new WizardControlEventArgs(this));
		}

		/// <summary>
		/// OnSelecting raises no event; only an override can react to it.
		/// </summary>
		public virtual void OnSelecting(WizardControlEventArgs args)
		{
		}

		public virtual void OnSelected(WizardControlEventArgs args)
		{
			if(Selected != null)
				Selected(this, args);
		}

		public virtual void OnDeselecting(WizardControlEventArgs args)
		{
			if(Deselecting != null)
				Deselecting(this, args);
		}

		public virtual void OnDeselected(WizardControlEventArgs args)
		{
			if(Deselected != null)
				Deselected(this, args);
		}

		/// <summary>
		/// Marks the step changed before notifying anyone, so handlers already see Changed as true.
		/// </summary>
		protected virtual void OnChanged(WizardControlEventArgs args)
		{
			m_changed = true;
			if(StateChangedInternal != null)
			{
				StateChangedInternal(this, args);
			}
			if(StateChanged != null)
			{
				StateChanged(this, args);
			}
		}
	}
}
