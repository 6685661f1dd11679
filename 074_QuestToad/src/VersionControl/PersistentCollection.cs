/*
 * Keeps a collection of items backed by a gzip-compressed text file that holds one formatted item
 * per line. The constructor reads the file at once through Load, and subclasses supply the
 * in-memory collection. Add, Clear and successful Remove calls only mark the set as changed. Save
 * rewrites the whole file, and Dispose calls Save only when something has changed since the last
 * save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Quest.Toad.VersionControl {
	internal abstract class PersistentCollection<T> : ICollection<T>, IDisposable {
		private readonly string _filePath;
		private readonly Func<T, string> _format;
		private readonly Func<string, T> _parse;
		private bool _changed;

		/// <summary>
		/// Optional header written as the first line of the file. Load skips lines starting with #,
		/// so the header never turns into an item.
		/// </summary>
		private readonly string _firstLine;
		protected readonly object _syncRoot = new object();

		protected PersistentCollection(string filePath, Func<T, string> format, Func<string, T> parse) :
			this(filePath, format, parse, null) {
		}

		protected PersistentCollection(string filePath, Func<T, string> format, Func<string, T> parse, string firstLine) {
			if (filePath == null) {
				throw new ArgumentNullException("filePath");
			}

			if (format == null) {
				throw new ArgumentNullException("format");
			}

			if (parse == null) {
				throw new ArgumentNullException("parse");
			}

			_filePath = filePath;
			_format = format;
			_parse = parse;
			_firstLine = firstLine;

			// The # prefix keeps a header such as "v2" from being parsed as an item when the file
			// is read back; "v2" is stored as "#v2".
			if (!string.IsNullOrEmpty(_firstLine) && !_firstLine.StartsWith("#")) {
				_firstLine = "#" + _firstLine;
			}

			// Load runs in the base constructor, before any derived constructor body, so
			// Collection must already be usable at that point.
			Load();
		}

		protected abstract ICollection<T> Collection { get; }

		#region IEnumerable<T> Members

		public IEnumerator<T> GetEnumerator() {
			return Collection.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		#endregion

		#region ICollection<T> Members

		public void Add(T item) {
			Collection.Add(item);
			MarkChanged();
		}

		public void Clear() {
			Collection.Clear();
			MarkChanged();
		}

		public bool Contains(T item) {
			return Collection.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex) {
			Collection.CopyTo(array, arrayIndex);
		}

		public bool Remove(T item) {
			bool result = Collection.Remove(item);

			if (result) {
				MarkChanged();
			}

			return result;
		}

		public int Count {
			get { return Collection.Count; }
		}

		public bool IsReadOnly {
			get { return Collection.IsReadOnly; }
		}

		#endregion

		protected void Load() {
			// Clears first, so a missing file leaves the collection empty.
			Collection.Clear();
			string filePath = _filePath;

			lock (_syncRoot) {
				if (!File.Exists(filePath)) {
					return;
				}

				using (GZipStream stream = new GZipStream(File.OpenRead(filePath), CompressionMode.Decompress))
				using (StreamReader reader = new StreamReader(stream)) {
					while (!reader.EndOfStream) {
						string s = reader.ReadLine();

						if (s != null && !s.StartsWith("#")) {
							T item = _parse(s);
							Collection.Add(item);
						}
					}
				}
			}
		}

		protected void MarkChanged() {
			_changed = true;
		}

		public void Save() {
			string filePath = _filePath;

			lock (_syncRoot) {
				Directory.CreateDirectory(Path.GetDirectoryName(filePath));
				// File.Create truncates any existing file, so the stored content is replaced in
				// full by the current items.
				using (GZipStream stream = new GZipStream(File.Create(filePath), CompressionMode.Compress))
				using (StreamWriter writer = new StreamWriter(stream)) {
					if (!string.IsNullOrEmpty(_firstLine)) {
						writer.WriteLine(_firstLine);
					}

					foreach (T item in Collection) {
						writer.WriteLine(_format(item));
					}
				}
			}
			_changed = false;
		}

        public virtual void Dispose() {
            if (_changed) {
                Save();
            }
        }
	}
}
