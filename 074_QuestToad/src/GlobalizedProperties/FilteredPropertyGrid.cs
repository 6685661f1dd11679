using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using Quest.Toad.Filter;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Adds a filter as a property in the property grid.
	/// </summary>
	sealed class FilteredPropertyTab : PropertyTab
	{
		LivePropertyGrid grid;
		bool bDisabled = false;

		#region Event Handlers

		private void FilterContext_ContextChanged(object sender, TrlContextCollection.TrlContextChangedArgs args)
		{
			// Updates are skipped until the grid's handle exists; a context change before then has
			// nothing to redraw.
			if (grid.Created)
				grid.UpdateObjects();
		}

		#endregion Event Handlers

		/// <summary>
		/// This tab displays the filter properties of the grid's selected object.
		/// </summary>
		/// <param name="grid">The grid displaying the tab.</param>
		public FilteredPropertyTab(LivePropertyGrid grid)
		{
			this.grid = grid;
			// The handler keeps this tab reachable from the shared settings, so Dispose must run
			// to release it.
			Global.Settings.FilterContext.ContextChanged += FilterContext_ContextChanged;
		}

		/// <summary>
		/// Removes event handlers.
		/// </summary>
		/// <param name="disposing">Disposes of unmanaged resources when set to <c>true</c>.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Global.Settings.FilterContext.ContextChanged -= FilterContext_ContextChanged;

			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns a collection of filtered property descriptors for the specified component.
		/// </summary>
		/// <param name="component">The object you want properties for.</param>
		/// <param name="attributes">Attributes used to select the properties, or <c>null</c> for all.</param>
		public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
		{
			PropertyDescriptor[] props = null;
			if (component is GlobalizedObject)
			{
				PropertyDescriptorCollection pdc;
				if (attributes == null)
					pdc = TypeDescriptor.GetProperties(component);
				else
					pdc = TypeDescriptor.GetProperties(component, attributes);

				List<PropertyDescriptor> filters = new List<PropertyDescriptor>();
				// The cast assumes every descriptor of a GlobalizedObject is a
				// GlobalizedPropertyDescriptor; any other kind throws InvalidCastException here.
				foreach (GlobalizedPropertyDescriptor d in pdc)
				{
					List<Attribute> filteredAttrs = new List<Attribute>();
					bool isFiltered = false;
					foreach (Attribute a in d.Attributes)
					{
						// Existing editors are dropped so that the one added below is the only
						// EditorAttribute the grid sees for a filtered property.
						if (a is EditorAttribute)
							continue;

						filteredAttrs.Add(a);
						TrlEditorAttribute tea = a as TrlEditorAttribute;
						if (tea != null)
						{
							// A property counts as filtered only when the property named by
							// ContextTrl exists on the component and is typed as ITrl or
							// implements it.
							PropertyInfo pi = component.GetType().GetProperty(tea.Context);
							if ((pi != null) && (pi.PropertyType == typeof(ITrl) || pi.PropertyType.GetInterface("ITrl") != null))
								isFiltered = true;

							continue;
						}

						UnfilteredAttribute ua = a as UnfilteredAttribute;
						if (ua != null)
						{
							// An UnfilteredAttribute set to true overrides any TrlEditorAttribute
							// seen before it and ends the scan, so the property is left off the
							// tab.
							if (ua.Unfiltered)
							{
								isFiltered = false;
								break;
							}
						}
					}

					if (isFiltered)
					{
						filteredAttrs.Add(new EditorAttribute(typeof(FilterPropertyEditor), typeof(UITypeEditor)));
						filters.Add(new FilterPropertyDescriptor(d, filteredAttrs));
					}
				}

				props = filters.ToArray();
			}
			else
			{
				// Objects that are not GlobalizedObject get an empty collection, so the tab shows
				// no rows rather than failing.
				props = new PropertyDescriptor[0];
			}

			return new PropertyDescriptorCollection(props);
		}

		/// <summary>
		/// Returns a collection of filtered property descriptors for the specified component.
		/// </summary>
		/// <param name="component">The object you want properties for.</param>
		public override PropertyDescriptorCollection GetProperties(object component)
		{
			return GetProperties(component, null);
		}

		/// <summary>
		/// Determines if the tab can appear when the specified object is selected.
		/// </summary>
		/// <param name="extendee">The object to test if tab can appear.</param>
		/// <returns><c>true</c> if tab can appear; otherwise <c>false</c>.</returns>
		public override bool CanExtend(object extendee)
		{
			return EnableTab;
		}

		/// <summary>Gets or sets whether the tab should be displayed.</summary>
		public bool EnableTab
		{
			get { return (!bDisabled); }
			set { bDisabled = !value; }
		}

		/// <summary>
		/// Gets the name of the property grid tab.
		/// </summary>
		public override string TabName
		{
			get { return Global.GetString(typeof(FilteredPropertyTab), "Filters"); }
		}

		/// <summary>
		/// Gets the image of the property grid tab.
		/// </summary>
		public override Bitmap Bitmap
		{
			// A new Bitmap is made on every call, copied from the shared image list, so the caller
			// owns the copy and the list image is not handed out.
			get { return new Bitmap(Global.ImageList.Images[(int)Images.Filters]); }
		}
		#region Filter designer
		sealed class FilterPropertyEditor : UITypeEditor
		{
			#region Create Helper Functions
			IFilterEditor GetFilterEditor(ITrl trl, FilterInfo info)
			{
				return (IFilterEditor)Presentation.ViewFactory.CreateView(Presentation.ViewTypes.FilterEditor, trl, info);
			}
			#endregion Create Helper Functions

			public FilterPropertyEditor() : base() { }

			/// <summary>Gets the editor style used by the <c>EditValue</c> method.</summary>
			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				// Only writable descriptors get the dialog button; IsReadOnly below is true
				// whenever the context object is not an ITrlFilter, so this also requires a filter
				// context.
				if (context != null && !context.PropertyDescriptor.IsReadOnly)
				{
					// The cast relies on this editor being attached only by GetProperties above,
					// where every descriptor is a FilterPropertyDescriptor.
					FilterPropertyDescriptor fpd = (FilterPropertyDescriptor)context.PropertyDescriptor;
					if ((fpd.GetFilterTrl() as ITrlFilter) != null)
						return UITypeEditorEditStyle.Modal;
				}

				return UITypeEditorEditStyle.None;
			}

			/// <summary>Edits the specified object's value using the editor style indicated by the <c>GetEditStyle</c> method.</summary>
			[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				if (context != null)
				{
					FilterPropertyDescriptor fpd = (FilterPropertyDescriptor)context.PropertyDescriptor;
					ITrl trl = fpd.GetFilterTrl();
					if (trl != null)
					{
						provider.GetService(typeof(IWindowsFormsEditorService));

						FilteredObject fo = context.Instance as FilteredObject;
						FilterInfo info;
						// When the instance is not a FilteredObject the dialog opens with no
						// starting filter.
						if (trl != null && fo != null)
							info = fo.LocalFilterInfo(context.PropertyDescriptor.Name, trl);
						else
							info = null;

						return FilterEditor.ShowDialog(trl, info);
					}
				}

				return null;
			}

			/// <summary>Indicates whether painting the value is supported.</summary>
			public override bool GetPaintValueSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>Paints a representative value for the specified object value.</summary>
			public override void PaintValue(PaintValueEventArgs e)
			{
				FilterPropertyDescriptor fpd = (FilterPropertyDescriptor)e.Context.PropertyDescriptor;
				ITrl trl = fpd.GetFilterTrl();
				FilterInfo info = null;
				FilteredObject fo = e.Context.Instance as FilteredObject;
				if (trl != null && fo != null)
					info = fo.LocalFilterInfo(e.Context.PropertyDescriptor.Name, trl);

				// A null info is passed on as is, so FilterImageIndex decides which image stands
				// for no filter.
				e.Graphics.DrawImage(Global.ImageList.Images[(int)FilterInfo.FilterImageIndex(info)], e.Bounds);
			}
		}

		sealed class FilterPropertyDescriptor : GlobalizedPropertyDescriptor
		{
			TrlEditorAttribute trlAttribute;
			#region Helper functions
			public ITrl GetFilterTrl()
			{
				return TrlEditor.GetContextTrl(trlAttribute, this.GlobalizedObject) as ITrl;
			}
			#endregion Helper functions

			public FilterPropertyDescriptor(GlobalizedPropertyDescriptor propertyDescriptor, List<Attribute> attributes)
				: base(propertyDescriptor.GlobalizedObject, propertyDescriptor.BasePropertyDescriptor)
			{
				SetAttributes(attributes.ToArray());
				// Only the first TrlEditorAttribute in the list is kept; if there is none,
				// trlAttribute stays null.
				foreach (Attribute a in attributes)
				{
					trlAttribute = a as TrlEditorAttribute;
					if (trlAttribute!=null)
						break;
				}
			}

			/// <summary>Gets a value indicating whether this property is read-only.</summary>
			public override bool IsReadOnly
			{
				get { return GetFilterTrl() as ITrlFilter == null; }
			}

			/// <summary>Gets the current value of the property on a component invoking the <c>TypeDescriptor</c>.</summary>
			public override Object GetValue(Object component)
			{
				ITrl trl = GetFilterTrl();
				if (trl != null)
				{
					FilteredObject fo = component as FilteredObject;
					if (fo != null)
					{
						FilterInfo info = fo.LocalFilterInfo(Name, trl);
						// With neither a local nor a shared filter, a fresh instance of the
						// filter's own info type is returned, so the grid has a value to show and
						// edit; that instance is not stored until SetValue or ConvertFrom saves
						// it.
						if (info == null)
						{
							ITrlFilter tf = trl as ITrlFilter;
							if (tf != null)
								info = (FilterInfo)Activator.CreateInstance(tf.FilterInfoType);
						}
						return info;
					}
				}

				return null;
			}

			/// <summary>Sets a new value for the property on a component.</summary>
			public override void SetValue(Object component, Object value)
			{
				ITrl trl = GetFilterTrl();
				if (trl != null)
				{
					FilteredObject fo = component as FilteredObject;
					if (fo != null)
						fo.SetLocalFilterInfo(Name, value as FilterInfo);
				}
			}

			/// <summary>Gets the type converter for this property.</summary>
			public override TypeConverter Converter
			{
				get { return new FilterInfoConverter(); }
			}
		}

		sealed class FilterInfoConverter : TypeConverter
		{
			/// <summary>Determines whether the given type can be converted from.</summary>
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				// The cast assumes context is non-null and holds a FilterPropertyDescriptor; a
				// null context throws here.
				FilterPropertyDescriptor fpd = (FilterPropertyDescriptor)context.PropertyDescriptor;
				ITrl trl = fpd.GetFilterTrl();
				if (trl != null)
				{
					if (sourceType == typeof(string))
						return true;
				}

				return base.CanConvertFrom(context, sourceType);
			}

			/// <summary>Converts the given filter text to a filter.</summary>
			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				if (context != null)
				{
					FilterPropertyDescriptor fpd = (FilterPropertyDescriptor)context.PropertyDescriptor;
					ITrl trl = fpd.GetFilterTrl();
					FilteredObject fo = context.Instance as FilteredObject;
					if (trl != null && fo != null)
					{
						// The value here is never null when the filter context is an ITrlFilter,
						// because GetValue then creates a default; otherwise a missing filter
						// would make info.ToString() throw.
						FilterInfo info = (FilterInfo)fpd.GetValue(context.Instance);
						// Don't bother calling convert and stuff if the criteria never changed
						string s = ((string)value);
						// Typing back the same text leaves the current filter untouched, so no
						// local override is made just by leaving the cell.
						if (info.ToString() != s)
						{
							info = FilterEditor.FromString(info, s);
							fo.SetLocalFilterInfo(context.PropertyDescriptor.Name, info);
						}
						
						return info;
					}
				}

				return base.ConvertFrom(context, culture, value);

			}

			/// <summary>Converts the given value object to the specified type.</summary>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
				{
					// Properties whose filter context resolves to nothing show "(none)" whatever
					// their value.
					if (((FilterPropertyDescriptor)context.PropertyDescriptor).GetFilterTrl() == null)
						return Global.GetString(typeof(FilteredPropertyTab), "(none)");
					
					// A null value shows the default criteria text, so a property with no filter
					// still displays something readable.
					if (value == null)
						return FilterInfo.DefaultCriteria();

					return value.ToString();
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		#endregion Filter designer
	}

	/// <summary>Allows filtering per comparer instance instead of the comparer type.</summary>
	public class FilteredObject : GlobalizedObject
	{
		Dictionary<string, FilterInfo> localFilter = null;

		/// <summary>Sets the filter to use for this object instead of the one by type.</summary>
		public void SetLocalFilterInfo(string name, FilterInfo info)
		{
			// The dictionary is created on first use, so objects never given a local filter carry
			// none.
			if (localFilter == null)
				localFilter = new Dictionary<string, FilterInfo>();

			localFilter[name] = info;
		}

		/// <summary>Gets the filter to use for this object, returns the type comparer's filter if none has been defined.</summary>
		public FilterInfo LocalFilterInfo(string name, ITrl trl)
		{
			// A local entry wins even when it is null; only a missing key falls back to the shared
			// filter for the context.
			if (localFilter != null && localFilter.ContainsKey(name))
				return localFilter[name];

			return Global.Settings.FilterContext[trl];
		}
	}
}
