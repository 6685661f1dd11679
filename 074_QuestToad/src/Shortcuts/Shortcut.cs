/*
 * Keeps named keyboard shortcuts, each with a list of scope-and-keys bindings, in a static
 * registry by name, and reads and writes keyboard schemes as XML files. A shortcut's bindings
 * start as a copy of its defaults. For each shortcut a scheme lists, loading clears its bindings
 * and rebuilds them from the file. Lookups match a binding whose scope is the one asked for or
 * Global. Keys are stored as invariant text, with a second key after ", ".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using Quest.Toad.Util;

namespace Quest.Toad.Shortcuts
{
	/// <summary>
	/// A named keyboard shortcut with its key bindings per scope. Every shortcut created is
	/// registered by name; a keyboard scheme (Keyboard\&lt;scheme&gt;.xml, the user's copy before
	/// the one shipped) replaces the default bindings.
	/// </summary>
	public class Shortcut
	{
		/// <summary>
		/// Immutable, so one Binding object can sit in both defaults and bindings, and in a copy's
		/// list, without edits leaking between them.
		/// </summary>
		public sealed class Binding
		{
			public readonly Scope Scope;
			public readonly BarShortcut Shortcut;

			public Binding(Scope scope, BarShortcut shortcut)
			{
				Scope = scope;
				Shortcut = shortcut;
			}
		}

		/// <summary>
		/// The first shortcut created under a name keeps that name; later ones of the same name are
		/// not registered. Every access locks this dictionary.
		/// </summary>
		private static readonly Dictionary<string, Shortcut> registry = new Dictionary<string, Shortcut>();

		private readonly string name;
		private readonly string description;
		private readonly bool acceptsTwoKeys;
		private readonly bool onlyOneBinding;
		/// <summary>
		/// The copy constructor shares this list with its source, so SetDefault on a copy also adds
		/// to the source's defaults.
		/// </summary>
		private readonly ArrayList defaults = new ArrayList();
		/// <summary>
		/// Not readonly because ResetDefaults swaps in a new list; a list taken from Bindings
		/// before a reset is no longer the live one.
		/// </summary>
		private ArrayList bindings = new ArrayList();

		public Shortcut(string name, string description, BarShortcut defaultShortcut)
			: this(name, description, false, false)
		{
			// A null or non-existent default leaves the shortcut with no defaults, so it starts
			// unbound.
			if (defaultShortcut != null && defaultShortcut.IsExist)
				defaults.Add(new Binding(Scope.Global, defaultShortcut));
			// The chained constructor leaves bindings empty; this copies the default just added
			// into them.
			ResetDefaults();
		}

		/// <summary>An unnamed, unregistered shortcut (a facility's entry point).</summary>
		protected Shortcut()
		{
		}

		/// <summary>
		/// Registers the shortcut before the three-argument constructor adds its default.
		/// </summary>
		public Shortcut(string name, string description, bool acceptsTwoKeys, bool onlyOneBinding)
		{
			this.name = name;
			this.description = description;
			this.acceptsTwoKeys = acceptsTwoKeys;
			this.onlyOneBinding = onlyOneBinding;
			lock (registry)
			{
				if (!registry.ContainsKey(name))
					registry[name] = this;
			}
		}

		/// <summary>A copy (for editing in the options) that is not registered.</summary>
		public Shortcut(Shortcut source)
		{
			name = source.name;
			description = source.description;
			acceptsTwoKeys = source.acceptsTwoKeys;
			onlyOneBinding = source.onlyOneBinding;
			defaults = source.defaults;
			// A new list holding the same Binding objects, so adding or removing on the copy
			// leaves the source's bindings unchanged.
			bindings = new ArrayList(source.bindings);
		}

		public string Name { get { return name; } }
		public string Description { get { return description; } }
		public bool AcceptsTwoKeys { get { return acceptsTwoKeys; } }
		public bool OnlyOneBinding { get { return onlyOneBinding; } }
		public ArrayList Bindings { get { return bindings; } }

		/// <summary>The registered shortcut of that name, or null.</summary>
		public static Shortcut Find(string name)
		{
			Shortcut s;
			lock (registry)
				return name != null && registry.TryGetValue(name, out s) ? s : null;
		}

		/// <summary>The first binding (of any scope), or an empty shortcut.</summary>
		public BarShortcut MainShortcut
		{
			// With several bindings, the earliest in the list wins; after loading a scheme, that
			// is the first Binding element in the file.
			get { return bindings.Count > 0 ? ((Binding)bindings[0]).Shortcut : BarShortcut.Empty; }
		}

		/// <summary>True when the pressed keys are bound in the scope (or globally).</summary>
		public bool CheckKey(Scope scope, KeyEventArgs e)
		{
			foreach (Binding b in bindings)
			{
				// Only the first key is compared with e.KeyData; the second key of a two-key
				// shortcut plays no part here.
				if ((b.Scope == scope || b.Scope == Scope.Global) && b.Shortcut != null && b.Shortcut.IsExist && b.Shortcut.Key == e.KeyData)
					return true;
			}
			return false;
		}

		public void SetShortcut(Scope scope, BarShortcut shortcut)
		{
			// Replaces the bindings of every scope, not just the given one.
			if (onlyOneBinding)
				bindings.Clear();
			bindings.Add(new Binding(scope, shortcut));
		}

		public void RemoveShortcut(Scope scope, BarShortcut shortcut)
		{
			// Walks backwards so that RemoveAt leaves the indexes still to be visited valid; every
			// matching binding is removed.
			for (int i = bindings.Count - 1; i >= 0; i--)
			{
				Binding b = (Binding)bindings[i];
				// Both keys must match; for example, a binding of A then B is not removed by a
				// request for A alone.
				if (b.Scope == scope && b.Shortcut.Key == shortcut.Key && b.Shortcut.SecondKey == shortcut.SecondKey)
					bindings.RemoveAt(i);
			}
		}

		public void ResetDefaults()
		{
			// A fresh list, so later SetShortcut or RemoveShortcut calls leave the defaults
			// intact.
			bindings = new ArrayList(defaults);
		}

		/// <summary>Adds a default key in the scope (and binds it until the defaults are reset).</summary>
		public void SetDefault(Scope scope, Keys keys)
		{
			Binding b = new Binding(scope, new BarShortcut(keys));
			defaults.Add(b);
			bindings.Add(b);
		}

		/// <summary>The keys bound in the scope or globally.</summary>
		public Keys[] GetKey(Scope scope)
		{
			List<Keys> keys = new List<Keys>();
			foreach (Binding b in bindings)
			{
				if ((b.Scope == scope || b.Scope == Scope.Global) && b.Shortcut != null && b.Shortcut.IsExist)
					keys.Add(b.Shortcut.Key);
			}
			return keys.ToArray();
		}

		/// <summary>The shortcuts bound in the scope or globally.</summary>
		public BarShortcut[] GetBarShortcut(Scope scope)
		{
			List<BarShortcut> shortcuts = new List<BarShortcut>();
			foreach (Binding b in bindings)
			{
				if ((b.Scope == scope || b.Scope == Scope.Global) && b.Shortcut != null && b.Shortcut.IsExist)
					shortcuts.Add(b.Shortcut);
			}
			return shortcuts.ToArray();
		}

		#region Text forms

		public static string Key2String(Keys keys)
		{
			// Invariant text, so a scheme file reads back the same under any UI culture.
			return new KeysConverter().ConvertToInvariantString(keys);
		}

		public static string Shortcut2String(BarShortcut shortcut)
		{
			if (shortcut == null || !shortcut.IsExist)
				return string.Empty;
			string text = Key2String(shortcut.Key);
			if (shortcut.SecondKey != Keys.None)
				text += ", " + Key2String(shortcut.SecondKey);
			return text;
		}

		public static BarShortcut String2Shortcut(string text)
		{
			if (string.IsNullOrEmpty(text))
				return BarShortcut.Empty;
			KeysConverter converter = new KeysConverter();
			// For example, "A, B" gives A as the first key and B as the second; any parts after
			// the second are ignored.
			string[] parts = text.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
			Keys first = (Keys)converter.ConvertFromInvariantString(parts[0]);
			Keys second = parts.Length > 1 ? (Keys)converter.ConvertFromInvariantString(parts[1]) : Keys.None;
			return new BarShortcut(first, second);
		}

		#endregion

		#region Schemes

		/// <summary>The file of a scheme: the user's copy, or the one shipped.</summary>
		public static string Filename(string scheme, bool user)
		{
			string dir = Path.Combine(user ? Global.ApplicationDataDirectory : Global.ApplicationDirectory, "Keyboard");
			return Path.Combine(dir, scheme + ".xml");
		}

		/// <summary>The schemes shipped and saved.</summary>
		public static string[] AvailableBindings
		{
			get
			{
				List<string> list = new List<string>();
				LoadAvailableBindings(Path.Combine(Global.ApplicationDirectory, "Keyboard"), list, false);
				LoadAvailableBindings(Path.Combine(Global.ApplicationDataDirectory, "Keyboard"), list, false);
				// Default is always offered, inserted first when no file has that name.
				if (!list.Contains("Default"))
					list.Insert(0, "Default");
				return list.ToArray();
			}
		}

		/// <summary>Adds the scheme names (or, with fullPath, the files) found in the folder.</summary>
		public static void LoadAvailableBindings(string directory, IList list, bool fullPath)
		{
			if (!Directory.Exists(directory))
				return;
			foreach (string file in Directory.GetFiles(directory, "*.xml"))
			{
				string entry = fullPath ? file : Path.GetFileNameWithoutExtension(file);
				if (!list.Contains(entry))
					list.Add(entry);
			}
		}

		/// <summary>Applies a scheme to the registered shortcuts.</summary>
		public static void LoadBindings(string scheme, bool resetFirst)
		{
			Dictionary<string, Shortcut> all;
			// Works on a snapshot, so the registry lock is not held while the file is read.
			lock (registry)
				all = new Dictionary<string, Shortcut>(registry);
			LoadBindings(scheme, all, resetFirst);
		}

		public static void LoadBindings(string scheme, IDictionary<string, Shortcut> shortcuts, bool resetFirst)
		{
			if (resetFirst)
			{
				foreach (Shortcut s in shortcuts.Values)
					s.ResetDefaults();
			}
			// The user's copy wins over the shipped one; when neither exists, only the optional
			// reset happens.
			string file = Filename(scheme, true);
			if (!File.Exists(file))
				file = Filename(scheme, false);
			if (!File.Exists(file))
				return;
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			foreach (XmlElement e in doc.DocumentElement.SelectNodes("Shortcut"))
			{
				Shortcut s;
				// Names not in the dictionary are skipped; shortcuts the file does not list keep
				// their current bindings.
				if (!shortcuts.TryGetValue(e.GetAttribute("Name"), out s))
					continue;
				s.bindings.Clear();
				foreach (XmlElement b in e.SelectNodes("Binding"))
					s.bindings.Add(new Binding((Scope)Enum.Parse(typeof(Scope), b.GetAttribute("Scope")), String2Shortcut(b.GetAttribute("Keys"))));
			}
		}

		/// <summary>Writes the bindings as the user's copy of the scheme.</summary>
		public static void SaveBindings(string scheme, IDictionary<string, Shortcut> shortcuts)
		{
			string file = Filename(scheme, true);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Shortcuts");
			doc.AppendChild(root);
			foreach (Shortcut s in shortcuts.Values)
			{
				XmlElement e = doc.CreateElement("Shortcut");
				e.SetAttribute("Name", s.Name);
				foreach (Binding b in s.bindings)
				{
					XmlElement be = doc.CreateElement("Binding");
					be.SetAttribute("Scope", b.Scope.ToString());
					be.SetAttribute("Keys", Shortcut2String(b.Shortcut));
					e.AppendChild(be);
				}
				root.AppendChild(e);
			}
			doc.Save(file);
			// Reapplies the saved scheme to every registered shortcut after resetting it, so
			// shortcuts edited as unregistered copies take effect.
			LoadBindings(scheme, true);
		}

		#endregion

		public override string ToString()
		{
			return name;
		}
	}
}
