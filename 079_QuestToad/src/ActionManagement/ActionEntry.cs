/*
 * Describes one action a module registers: its identity, display data, shortcut, image, and the
 * class and method names of its invocation and idle delegates. It also keeps per-scope failure
 * counters for the idle delegate. The constructor and SetIdleDelegate split a dotted delegate
 * string into class and method names. SetImageSource only stores text, and the first read of
 * ImageIndex (or Glyph) passes it to ResolveImageSource. That method adds an image file to the
 * shared GlobalComponent image list, or resolves comma-separated indexes and names, combining
 * several into one composite index. SetTooManyIdleErrors records idle call outcomes, and
 * IsTooManyIdleErrors and IsIdleErrorCaused read them, with a growing wait after each further
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using Quest.Toad.Controls;
using Quest.Toad.Gui.DocumentGroup;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;

namespace Quest.Toad.ActionManagement
{
	/// <summary>
	/// Summary description for ActionEntry.
	/// </summary>
	public sealed class ActionEntry
	{
		private ActionModule module;
		private string actionID;
		private string caption;
		private string category;

		private string hint;
		private string defaultShortcut;
		private bool notLicensed;
		private Guid guid;
		private bool signed;
		private bool invalidate;
		private string invocationClassName;
		private string invocationDelegateName;
		private string idleClassName;
		private string idleDelegateName;
		private string shortcutName;
		/// <summary>
		/// -1 means no image; Glyph returns null for any negative index.
		/// </summary>
		private int imageIndex = -1;
		private string imageSource;
		private ActionDockLocation dockLocation;
		private List<DatabaseInfo> databases;
		private bool hideOnWrongDatabase = true;
		private Dictionary<String, ActionInvocationPoint[]> modulesToExtend;
	    private DocumentGroupEnum documentGroup;
		private bool allowMultipleDocs = true;
		private string notLicenseDBType;
	    private sealed class ErrorCounters {
	        public int SequentErrorsCount;
	        /// <summary>
	        /// Only read after SetTooManyIdleErrors has stamped it, because counters exist only
	        /// once a failure has been recorded.
	        /// </summary>
	        public int LastError_msec = int.MaxValue;
	    }
	    /// <summary>
	    /// Keyed by UI action scope ID; it stays null while no scope has a recorded failure and is
	    /// set back to null when the last scope is cleared.
	    /// </summary>
	    private Dictionary<string, ErrorCounters> uiActionScopeIDsIdleDisabled;

	    public ActionEntry(ActionModule module, string actionID, string invocationDelegate, Guid guid)
		{
			this.module = module;
			this.actionID = actionID;
			// An empty Guid means the caller has none, so a fresh one is generated.
			if (guid == Guid.Empty)
			{
                this.guid = Guid.NewGuid();
			}
			else
			{
				this.guid = guid;
			}
			// Splits at the last dot: "A.B.Run" gives class "A.B" and method "Run"; with no dot
			// both names stay null.
			int delegateClassIndex = invocationDelegate.LastIndexOf('.');

			if (delegateClassIndex >= 0)
			{
				invocationClassName = invocationDelegate.Substring(0, delegateClassIndex);
				invocationDelegateName = invocationDelegate.Substring(delegateClassIndex + 1);
			}

			databases = new List<DatabaseInfo>();
			modulesToExtend = new Dictionary<string, ActionInvocationPoint[]>();
		}

		public bool HideOnWrongDatabase
		{
			get
			{
				return hideOnWrongDatabase;
			}
			set
			{
				hideOnWrongDatabase = value;
			}
		}

		public string ShortcutName
		{
			get
			{
				if (shortcutName != null)
				{
					return shortcutName;
				}
				// Without an explicit name the shortcut is derived, e.g. module "Editor" and
				// action "Open" give "Editor.Open".
				return Module.Name + "." + ActionID;
			}
			set
			{
				shortcutName = value;
			}
		}

		public string ActionID
		{
			get
			{
				return actionID;
			}
		}

		public bool Signed
		{
			get
			{
				return signed;
			}
			set
			{
				signed = value;
			}
		}

		public ActionDockLocation DockLocation
		{
			get
			{
				return dockLocation;
			}
			set
			{
				dockLocation = value;
			}
		}

		public Guid Guid
		{
			get
			{
				return guid;
			}
			set
			{
				guid = value;
			}
		}

		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				caption = value;
			}
		}

		public string Category
		{
			get
			{
				return category;
			}
			set
			{
				category = value;
			}
		}

		public string DefaultShortcut
		{
			get
			{
				return defaultShortcut;
			}
			set
			{
				defaultShortcut = value;
			}
		}

		public bool NotLicensed
		{
			get
			{
				return notLicensed;
			}
			set
			{
				notLicensed = value;
			}
		}

		public bool Invalidate
		{
			get
			{
				return invalidate;
			}
			set
			{
				invalidate = value;
			}
		}

		public string Hint
		{
			get
			{
				return hint;
			}
			set
			{
				hint = value;
			}
		}

		/// <summary>
		/// Resolve the image src attribute to a IconList index.
		/// </summary>
		public int ImageIndex
		{
			get
			{                
				// Resolved once, and imageSource is cleared so later reads return the cached
				// index; a new SetImageSource call triggers resolution again.
				if (!string.IsNullOrEmpty(imageSource))
				{
					imageIndex = ResolveImageSource(imageSource, module);
					imageSource = null;
				}
				return imageIndex;
			}
		}
		// imageSource = icon ref
		//icon ref = (<icon index> | <icon name> | <icon file name>)(,<icon ref>)*
		public static int ResolveImageSource(string source, ActionModule module)
		{
		    // Stays -1 when nothing resolves, including any exception while loading a file.
		    int resultImgIdx = -1;
			// An existing file path takes precedence over treating the text as indexes or names.
			if (File.Exists(source))
			{
				// it does exist. Treat as filename.
				try
				{
                    Image img = Image.FromFile(source);
					//only square images can be accepted
					if (img.Width == img.Height)
					{
						try
						{
							GlobalComponent.Instance.ImageList.Images.Add(img);
						}
						catch (InvalidOperationException)
						{
							//this exception throws if SourceImageList.ImageSize != image size
							Bitmap newImg = new Bitmap(img.Width, img.Height);
							using (Graphics graph = Graphics.FromImage(newImg))
							{
								graph.FillRectangle(
									new SolidBrush(GlobalComponent.Instance.ImageList.TransparentColor), 
									0, 0, 
									newImg.Width, newImg.Height);

								graph.DrawImage(img, 0, 0);
							}
                            GlobalComponent.Instance.ImageList.Images.Add(newImg);
                        }

                        
                        // The image just added is the last entry, so its index is Count - 1.
                        resultImgIdx = GlobalComponent.Instance.ImageList.Images.Count - 1;
					}
				}
				catch
				{
				}
			}
			else
			{
				// Each comma-separated token resolves on its own, e.g. "12,Save" gives two
				// entries.
				string[] builtInEntry = source.Split(',');
				int[] indexes = new int[builtInEntry.Length];
				for(int i = 0;i < builtInEntry.Length;i++)
				{
					indexes[i] = -1;
					double d;
					// Integer style with invariant culture: "12" parses, while "1.5" or "Save"
					// does not and falls through to the name lookup.
					bool isNum = double.TryParse(builtInEntry[i],System.Globalization.NumberStyles.Integer,System.Globalization.NumberFormatInfo.InvariantInfo,out d);
					if(isNum)
					{
						try
						{
							indexes[i] = (int)d;
						}
						catch(FormatException)
						{
							isNum = false;
						}
					}

					if(!isNum)
					{
						//get by name from Icons
						Type t = typeof(Icons);
						// Looks for a public static field on Icons with exactly this name and uses
						// its value as the index.
						FieldInfo iconField = t.GetField(builtInEntry[i]);

						if(iconField != null)
						{
							indexes[i] = (int)iconField.GetValue(null);
						}
						//look at plugin assemblies
						else if (module != null) 
						{
							// Each plugin assembly with an extension is asked in turn, and the
							// first index other than -1 wins; a token found nowhere stays -1.
							foreach (PluginAssembly pluginAssembly in module.AssemblyPaths)
							{
								IAssemblyExtension assemblyExtention = (IAssemblyExtension)pluginAssembly.AssemblyExtension;
								if (assemblyExtention == null)
								{
									continue;
								}
								indexes[i] = pluginAssembly.GetImageIndex(builtInEntry[i]);
								if (indexes[i] != -1)
								{
									break;
								}
							}
						}
					}
				}
				
				// A single token returns its index directly, possibly -1; several tokens are
				// merged by CompositeImageManager into one index.
				if(indexes.Length == 1)
				{
					resultImgIdx = indexes[0];
				}
				else
				{
					resultImgIdx = CompositeImageManager.CompositeImageIndex(indexes);
				}
			}
			return resultImgIdx;
		}

		public Image Glyph
		{
			get
			{
				// Reading ImageIndex here triggers the lazy resolution if it is still pending.
				int imageIndex = ImageIndex;
				if (imageIndex < 0)
				{
					return null;
				}
				return GlobalComponent.Instance.ImageList.Images[imageIndex];
			}
		}


		public string InvocationClassName
		{
			get
			{
				return invocationClassName;
			}
		}

		public string InvocationDelegateName
		{
			get
			{
				return invocationDelegateName;
			}
		}

		public ActionModule Module
		{
			get
			{
				return module;
			}
		}

		private ActionInvoker invoker;
		public ActionInvoker Invoker
		{
			get
			{
				// Created on first access and then reused, so each entry has one invoker.
				if (invoker == null)
				{
					invoker = new ActionInvoker(this);
				}
				return invoker;
			}
		}

		public List<DatabaseInfo> Databases
		{
			get
			{
				return databases;
			}
		}

		public string IdleDelegateName
		{
			get
			{
				return idleDelegateName;
			}
		}

		public string IdleClassName
		{
			get
			{
				return idleClassName;
			}
		}

		public override string ToString()
		{
			return Plugin.Plugin.StripAccelerator(Caption);
		}

		public bool AllowMultipleDocs
		{
			get
			{
				return allowMultipleDocs;
			}
			set
			{
				allowMultipleDocs = value;
			}
		}

		public DocumentGroupEnum DocumentGroup 
		{
			get
			{
				return documentGroup;
			}
			set
			{
				documentGroup = value;
			}
		}

		public string NotLicensedDBType
		{
			get
			{
				return notLicenseDBType;
			}
			set
			{
				notLicenseDBType = value;
			}
		}

		/// <summary>
		/// Only stores the text; resolution waits until ImageIndex is first read.
		/// </summary>
		public void SetImageSource(string imageSource)
		{
			// get the image from the parsed one
			this.imageSource = imageSource;
		}

		public Dictionary<String, ActionInvocationPoint[]> ModulesToExtend
		{
			get
			{
				return modulesToExtend;
			}
			set
			{
				modulesToExtend = value;
			}
		}
		
		public void SetIdleDelegate(string invocationDelegate)
		{
			// Same last-dot split as the constructor; a string with no dot leaves the idle names
			// unchanged.
			int delegateClassIndex = invocationDelegate.LastIndexOf('.');

			if (delegateClassIndex >= 0)
			{
				idleClassName = invocationDelegate.Substring(0, delegateClassIndex);
				idleDelegateName = invocationDelegate.Substring(delegateClassIndex + 1);
			}
		}

        /// <summary>
        /// A true callFails records a failure for the scope; false or null clears that scope's
        /// record, and the dictionary is dropped once no scope remains.
        /// </summary>
        public void SetTooManyIdleErrors(bool? callFails, string uiActionScopeID) {
		    if (callFails != null && callFails.Value) {
		        ErrorCounters errorCounters;
		        if (uiActionScopeIDsIdleDisabled == null) {
                    uiActionScopeIDsIdleDisabled = new Dictionary<string, ErrorCounters>();
		            uiActionScopeIDsIdleDisabled.Add(uiActionScopeID, errorCounters = new ErrorCounters());
		        }
                else if (!(uiActionScopeIDsIdleDisabled.TryGetValue(uiActionScopeID, out errorCounters))) {
                    uiActionScopeIDsIdleDisabled.Add(uiActionScopeID, errorCounters = new ErrorCounters());
		        }
		        // This tick stamp is what IsTooManyIdleErrors measures elapsed time against.
		        errorCounters.LastError_msec = Environment.TickCount;
		        errorCounters.SequentErrorsCount++;
                return;
            }
            if (uiActionScopeIDsIdleDisabled != null) {
                uiActionScopeIDsIdleDisabled.Remove(uiActionScopeID);
                if (uiActionScopeIDsIdleDisabled.Count == 0) {
                    uiActionScopeIDsIdleDisabled = null;
                }
            }
        }
		[UsableFromMainThreadOnly("Stuff of \"to many errors in idle delegate\" is not thread safety")]
        public bool IsTooManyIdleErrors(string uiActionScopeID) {
            ErrorCounters errorCounters = null;
            bool anyErrorCounterFound = TryGetErrorCounters(uiActionScopeID, out errorCounters);
            if (!anyErrorCounterFound) {
		        return false;
		    }
            {
                bool? res = null;
                int wait_time_ms = int.MinValue;
                // Backoff after the last failure: 1 failure blocks for 1 s, 2 for 5 s, 3 for 30 s,
                // and 4 or more block until the record is cleared. For example, 2 failures with
                // the last at tick 10000 and now 13000 give 3000 <= 5000, so true.
                switch (errorCounters.SequentErrorsCount) {
                    case 0:
                        res = false;
                        break;
                    //sequent errors before short or large break in work
                    case 1:
                        wait_time_ms = 1000;
                        break;
                    case 2:
                        wait_time_ms = 5000;
                        break;
                    case 3:
                        wait_time_ms = 30000;
                        break;
                    default:
                        //never work again
                        res = true;
                        break;
                }
                if (res == null) {
                    res = Environment.TickCount - errorCounters.LastError_msec <= wait_time_ms;
                }
                return (bool)res;
            }
		}

        [UsableFromMainThreadOnly("Stuff of \"to many errors in idle delegate\" is not thread safety")]
        public bool IsIdleErrorCaused(string uiActionScopeID) {
            ErrorCounters errorCounters = null;
            return TryGetErrorCounters(uiActionScopeID, out errorCounters);
        }

        private bool TryGetErrorCounters(string uiActionScopeID, out ErrorCounters errorCounters) {
            errorCounters = null;
            // The short-circuit makes a null dictionary mean that no scope has a record.
            bool anyErrorCounterFound = uiActionScopeIDsIdleDisabled != null 
                && uiActionScopeIDsIdleDisabled.TryGetValue(uiActionScopeID, out errorCounters);
            return anyErrorCounterFound;
        }

		/// <summary>
		/// Clears every scope at once, whereas SetTooManyIdleErrors(false, id) clears only one.
		/// </summary>
		public void ResetTooManyIdleErrors() {
		    uiActionScopeIDsIdleDisabled = null;
		}
	}
}
