/*
 * Configures a sticker window's behaviour with three-state DefaultBoolean values and alignment
 * enums, in which Default means "take the value from elsewhere". A static default config supplies
 * the fallbacks. The Real* properties read a field and, when it is Default, use the matching value
 * of Default, while Resolve writes the fallbacks into the struct itself. Assigning Default
 * resolves the new value against the previous one first, so fields left at Default keep their
 * earlier settings. Both types are structs, so Resolve called on a property value only changes a
 * copy, and its return value must be used.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using Quest.Toad.Gui.StickerWindow.Animations;

namespace Quest.Toad.Gui.StickerWindow {
	public struct StickerWindowConfig {
		/// <summary>
		/// The starting fallbacks: every DefaultBoolean here is True or False, so a Real* lookup
		/// ends at this config. Caption text and start point are left unset.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static StickerWindowConfig ms_default = new StickerWindowConfig() {
			DisableParent = DefaultBoolean.True,
			Caption = new CaptionConfig() {
				ShowCaption = DefaultBoolean.True,
				ShowCollapseButton = DefaultBoolean.False,
				Collapsed = DefaultBoolean.False,
				ShowCloseButton = DefaultBoolean.True,
			},
			ShowBorder = DefaultBoolean.True,
			ShowShadow = DefaultBoolean.False,
			Sizable = DefaultBoolean.True,
			Movable = DefaultBoolean.True,
			AnimationOpen = new AnimationConfig() {
				ShowAnimation = DefaultBoolean.False,
				LocationEffect = AnimationLocationEffect.LineMove,
				SizeEffect = AnimationSizeEffect.LeftTopToRightBottom,
				Point = AnimationPoint.ParentTopLeftCorner,
				StepFactor = 8,
				StepPeriod = 10
			},
			AnimationClose = new AnimationConfig() {
				ShowAnimation = DefaultBoolean.False,
				LocationEffect = AnimationLocationEffect.LineMove,
				SizeEffect = AnimationSizeEffect.RightBottomToLeftTop,
				Point = AnimationPoint.ParentBottomRightCorner,
				StepFactor = 8,
				StepPeriod = 10
			},
			VAlign = VAlignment.Center,
			HAlign = HAlignment.Center,
		};

		public static StickerWindowConfig Default {
			get { return ms_default; }
			// Example: assigning a config whose only explicit field is Sizable = False yields a
			// default with Sizable False and all other resolved fields from the previous default.
			// StartPoint is not part of Resolve, so it is taken from the new value as is.
			set {
				value = value.Resolve(ms_default);
				ms_default = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DefaultBoolean m_showBorder;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DefaultBoolean m_sizable;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DefaultBoolean m_movable;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DefaultBoolean m_showShadow;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Point m_startPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool m_useStartPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DefaultBoolean m_disableParent;

		public DefaultBoolean DisableParent {
			get { return m_disableParent; }
			set { m_disableParent = value; }
		}
		public CaptionConfig Caption { get; set; }
		public DefaultBoolean ShowBorder {
			get { return m_showBorder; }
			set { m_showBorder = value; }
		}
		public DefaultBoolean Sizable {
			get { return m_sizable; }
			set { m_sizable = value; }
		}
		public DefaultBoolean Movable {
			get { return m_movable; }
			set { m_movable = value; }
		}
		public DefaultBoolean ShowShadow {
			get { return m_showShadow; }
			set { m_showShadow = value; }
		}
		public AnimationConfig AnimationOpen { get; set; }
		public AnimationConfig AnimationClose { get; set; }
		public HAlignment HAlign { get; set; }
		public VAlignment VAlign { get; set; }
		/// <summary>
		/// Any assignment, even of Point.Empty, turns UseStartPoint on, and nothing in the struct
		/// turns it off again.
		/// </summary>
		public Point StartPoint {
			get { return m_startPoint; }
			set {
				m_startPoint = value;
				m_useStartPoint = true;
			}
		}
		public bool UseStartPoint {
			get { return m_useStartPoint; }
		}



		/// <summary>
		/// Each Real* flag follows the same pattern: a field at Default falls back to Default's
		/// field, then the result is compared with True. For example, Sizable at Default with
		/// Default.Sizable True gives true.
		/// </summary>
		public bool RealDisableParent {
			get { return ((m_disableParent == DefaultBoolean.Default) ? Default.DisableParent : m_disableParent) == DefaultBoolean.True; }
		}
		public CaptionConfig RealCaption {
			// Caption returns a copy, so Resolve fills that copy and this config's own Caption is
			// left unchanged.
			get { return Caption.Resolve(Default.Caption); }
		}
		public bool RealShowBorder {
			get { return ((m_showBorder == DefaultBoolean.Default) ? Default.ShowBorder : m_showBorder) == DefaultBoolean.True; }
		}
		public bool RealSizable {
			get { return ((m_sizable == DefaultBoolean.Default) ? Default.Sizable : m_sizable) == DefaultBoolean.True; }
		}
		public bool RealMovable {
			get { return ((m_movable == DefaultBoolean.Default) ? Default.Movable : m_movable) == DefaultBoolean.True; }
		}
		public bool RealShowShadow {
			get { return ((m_showShadow == DefaultBoolean.Default) ? Default.ShowShadow : m_showShadow) == DefaultBoolean.True; }
		}
		public HAlignment RealHAlign {
			get { return (HAlign == HAlignment.Default) ? Default.HAlign : HAlign; }
		}
		public VAlignment RealVAlign {
			get { return (VAlign == VAlignment.Default) ? Default.VAlign : VAlign; }
		}
		public AnimationConfig RealAnimationOpen {
			get { return AnimationOpen.Resolve(Default.AnimationOpen); }
		}
		public AnimationConfig RealAnimationClose {
			get { return AnimationClose.Resolve(Default.AnimationClose); }
		}

		/// <summary>
		/// Changes this instance and returns a copy of it. On a stored variable both are updated,
		/// but on a property result only a temporary changes. StartPoint, UseStartPoint and
		/// Caption.Text are not merged.
		/// </summary>
		public StickerWindowConfig Resolve(StickerWindowConfig defaultConfig) {
			DisableParent = (DisableParent == DefaultBoolean.Default) ? defaultConfig.DisableParent : DisableParent;
			ShowBorder = (ShowBorder == DefaultBoolean.Default) ? defaultConfig.ShowBorder : ShowBorder;
			Sizable = (Sizable == DefaultBoolean.Default) ? defaultConfig.Sizable : Sizable;
			Movable = (Movable == DefaultBoolean.Default) ? defaultConfig.Movable : Movable;
			ShowShadow = (ShowShadow == DefaultBoolean.Default) ? defaultConfig.ShowShadow : ShowShadow;
			HAlign = (HAlign == HAlignment.Default) ? defaultConfig.HAlign : HAlign;
			VAlign = (VAlign == VAlignment.Default) ? defaultConfig.VAlign : VAlign;
			Caption = Caption.Resolve(defaultConfig.Caption);
			AnimationOpen = AnimationOpen.Resolve(defaultConfig.AnimationOpen);
			AnimationClose = AnimationClose.Resolve(defaultConfig.AnimationClose);
			return this;
		}


	}

	public struct CaptionConfig {
		public DefaultBoolean ShowCaption { get; set; }
		public DefaultBoolean ShowCollapseButton { get; set; }
		public DefaultBoolean Collapsed { get; set; }
		public DefaultBoolean ShowCloseButton { get; set; }
		public String Text { get; set; }

		public static readonly CaptionConfig Empty = default(CaptionConfig);

		/// <summary>
		/// Text is not merged: the result keeps this caption's Text even when it is null.
		/// </summary>
		public CaptionConfig Resolve(CaptionConfig config) {
			this.ShowCaption = (this.ShowCaption == DefaultBoolean.Default) ? config.ShowCaption : this.ShowCaption;
			this.ShowCollapseButton = (this.ShowCollapseButton == DefaultBoolean.Default) ? config.ShowCollapseButton : this.ShowCollapseButton;
			this.Collapsed = (this.Collapsed == DefaultBoolean.Default) ? config.Collapsed : this.Collapsed;
			this.ShowCloseButton = (this.ShowCloseButton == DefaultBoolean.Default) ? config.ShowCloseButton : this.ShowCloseButton;
			return this;
		}
	}
}
