using System;
using System.Collections.Generic;
using Quest.Toad.Trl;

namespace Quest.Toad.Presentation
{
	/// <summary>
	/// Creates the views (object details, filter editors...) for trls. Each factory says which
	/// view types it supports; CreateView asks the registered factories in turn.
	/// </summary>
	public abstract class ViewFactory
	{
		private static readonly List<ViewFactory> factories = new List<ViewFactory>();

		static ViewFactory()
		{
			factories.Add(new DefaultTrlShowFactory());
		}

		protected ViewFactory()
		{
		}

		/// <summary>Adds a factory; later ones are asked first.</summary>
		public static void Register(ViewFactory factory)
		{
			lock (factories)
				factories.Insert(0, factory);
		}

		/// <summary>
		/// A view of the given type for trl, or null when no registered factory supports it.
		/// </summary>
		public static object CreateView(ViewTypes viewType, ITrl trl, object context)
		{
			return CreateView(ViewTypeToType(viewType), trl, context);
		}

		/// <summary>
		/// A view of the given view interface (a plug-in's own kind, e.g. the schema report's) for
		/// trl, or null when no registered factory supports it.
		/// </summary>
		public static object CreateView(Type type, ITrl trl, object context)
		{
			ViewFactory[] list;
			lock (factories)
				list = factories.ToArray();
			foreach (ViewFactory factory in list)
			{
				if (Array.IndexOf(factory.GetSupportedTypes(), type) < 0)
					continue;
				object view = factory.ImplementView(type, trl, context);
				if (view != null)
					return view;
			}
			return null;
		}

		private static Type ViewTypeToType(ViewTypes viewType)
		{
			switch (viewType)
			{
				case ViewTypes.TrlShow:
					return typeof(ITrlShow);
				default:
					return typeof(Quest.Toad.Filter.IFilterEditor);
			}
		}

		protected abstract object ImplementView(Type type, ITrl trl, object context);

		protected abstract Type[] GetSupportedTypes();
	}
}
