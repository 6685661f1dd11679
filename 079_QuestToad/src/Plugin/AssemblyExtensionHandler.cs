/*
 * Builds plugin assembly extensions and caches them, so their icon name-to-index table and icon
 * images can be reused without loading the plugin assembly. GetExtension first tries a cache file
 * under the application's PluginCache folder, one per assembly, extension type and UI culture.
 * When that file is missing, older than the DLL or unreadable, it loads the assembly, creates the
 * extension, wraps it in CachedAssemblyExtension and writes a new cache file with Save. ClearCache
 * deletes the cache files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Exceptions;

namespace Quest.Toad.Plugin
{
	/// <summary>
	/// This class handles loading assembly extensions.
	/// </summary>
	public sealed class AssemblyExtensionHandler
	{
		/// <summary>
		/// Holds either a live ImageList, when built from a real extension, or raw PNG bytes and a
		/// transparent colour, when read from a cache; members test imageList for null to tell
		/// which.
		/// </summary>
		[Serializable]
		internal sealed class CachedAssemblyExtension : IAssemblyExtension, ISerializable
		{
			/// <summary>
			/// Save writes this first and Load compares it first; a mismatch makes Load return
			/// null, so the caller rebuilds from the assembly.
			/// </summary>
			private const string CacheFormatMarker = "AEH1";

			private Dictionary<string, int> iconTypes;
			private Color transparent;
			private ImageList imageList;
			private ArrayList images;

			private CachedAssemblyExtension()
			{
			}

			public CachedAssemblyExtension(IAssemblyExtension extension)
			{
				imageList = extension.GetImageList();
				iconTypes = AssemblyExtensionHandler.InternalConvert(extension.GetIconsType());
			}

			/// <summary>
			/// Every entry whose name does not start with '$' is read back as an icon name and
			/// index, which reserves '$images' and '$transparent'.
			/// </summary>
			public CachedAssemblyExtension(SerializationInfo info, StreamingContext context)
			{
				iconTypes = new Dictionary<string, int>();
				foreach (SerializationEntry entry in info)
				{
					if (!entry.Name.StartsWith("$"))
						iconTypes.Add(entry.Name, (int)entry.Value);
				}
				images = info.GetValue("$images", typeof(ArrayList)) as ArrayList;
				transparent = (Color)info.GetValue("$transparent", typeof(Color));
			}

			internal int ImageCount
			{
				get
				{
					if (imageList != null)
						return imageList.Images.Count;

					return images.Count;
				}
			}

			public object GetIconsType()
			{
				return iconTypes;
			}

			/// <summary>
			/// Without an ImageList, the stored PNG bytes are decoded again on each call.
			/// </summary>
			internal Image GetImage(int index)
			{
				if (imageList == null)
				{
					MemoryStream imageStream = new MemoryStream((byte[])images[index]);
					Image img = Image.FromStream(imageStream);
					return img;
				}
				else
					return imageList.Images[index];
			}

			/// <summary>
			/// Built lazily: the first call decodes all stored images into a 16x16 list with the
			/// saved transparent colour, and later calls return that same list.
			/// </summary>
			ImageList IAssemblyExtension.GetImageList()
			{
				if (imageList == null)
				{
					imageList = new ImageList();
					imageList.ImageSize = new Size(16, 16);
					imageList.TransparentColor = transparent;
					foreach (byte[] contents in images)
					{
						MemoryStream imageStream = new MemoryStream(contents);
						Image img = Image.FromStream(imageStream);
						imageList.Images.Add(img);
					}
				}
				return imageList;
			}

			public void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				foreach (KeyValuePair<string, int> pair in iconTypes)
				{
					info.AddValue(pair.Key, pair.Value);
				}
				ArrayList imageArray = new ArrayList();
				foreach (Image img in imageList.Images)
				{
					MemoryStream imageStream = new MemoryStream();
					img.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
					imageArray.Add(imageStream.ToArray());
				}
				info.AddValue("$images", imageArray);
				info.AddValue("$transparent", imageList.TransparentColor);
			}

			/// <summary>
			/// Layout: marker, icon count, name/index pairs, image count, one length-prefixed PNG
			/// per image, then the transparent colour as ARGB; Load must read in exactly this
			/// order.
			/// </summary>
			internal void Save(Stream stream)
			{
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write(CacheFormatMarker);
				writer.Write(iconTypes.Count);
				foreach (KeyValuePair<string, int> pair in iconTypes)
				{
					writer.Write(pair.Key);
					writer.Write(pair.Value);
				}
				writer.Write(imageList.Images.Count);
				foreach (Image img in imageList.Images)
				{
					MemoryStream imageStream = new MemoryStream();
					img.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
					byte[] contents = imageStream.ToArray();
					writer.Write(contents.Length);
					writer.Write(contents);
				}
				writer.Write(imageList.TransparentColor.ToArgb());
				writer.Flush();
			}

			internal static CachedAssemblyExtension Load(Stream stream)
			{
				BinaryReader reader = new BinaryReader(stream);
				if (reader.ReadString() != CacheFormatMarker)
					return null;

				CachedAssemblyExtension extension = new CachedAssemblyExtension();
				extension.iconTypes = new Dictionary<string, int>();
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string name = reader.ReadString();
					extension.iconTypes.Add(name, reader.ReadInt32());
				}
				count = reader.ReadInt32();
				extension.images = new ArrayList();
				for (int i = 0; i < count; i++)
				{
					int length = reader.ReadInt32();
					extension.images.Add(reader.ReadBytes(length));
				}
				extension.transparent = Color.FromArgb(reader.ReadInt32());
				return extension;
			}
		}

		/// <summary>
		/// A Type yields its public static non-special fields as name/value pairs, as with an
		/// enum's members. A Dictionary&lt;string,int&gt; is returned as is, and anything else
		/// throws BaseException.
		/// </summary>
		private static Dictionary<string, int> InternalConvert(object obj)
		{
			System.Type type = obj as System.Type;
			if (type != null)
			{
				Dictionary<string, int> dic = new Dictionary<string, int>();
				foreach (System.Reflection.FieldInfo fi in type.GetFields())
				{
					if (!fi.IsSpecialName && fi.IsStatic)
						dic.Add(fi.Name, (int)fi.GetValue(null));
				}
				return dic;
			}
			else
			{
				Dictionary<string, int> dic = obj as Dictionary<string, int>;
				if (dic == null)
					throw new BaseException(string.Format("Required either enum or Dictionary<String,int> instead of {0}.", obj.GetType().FullName));
				return dic;
			}
		}

		/// <summary>
		/// Loads an assembly extension and initializes it.
		/// </summary>
		/// <param name="plugin"></param>
		/// <remarks>
		/// Will use cached loading to improve start-up time.
		/// </remarks>
		public static IAssemblyExtension GetExtension(PluginAssembly plugin)
		{
			// If the plugin already has an extension, this returns null instead of building one.
			if (plugin.AssemblyExtension == null)
			{
				FileInfo dllFile = new FileInfo(plugin.AssemblyFile);
				// Example: Foo.dll with type A.B.Ext under culture en-US gives
				// Foo.dll_A.B.Ext.en-US.aeh; a type name longer than 40 characters keeps only its
				// last 40.
				string dllCache = dllFile.Name + "_" + plugin.AssemblyExtensionType.Substring(Math.Max(plugin.AssemblyExtensionType.Length - 40, 0)) + "." + Thread.CurrentThread.CurrentUICulture.Name + ".aeh";
				dllCache.Replace('\\', '_');
				dllCache.Replace('/', '_');
				DirectoryInfo cacheDirectory = new DirectoryInfo(Path.Combine(Plugin.ApplicationDirectory, "PluginCache"));
				FileInfo cacheFile = new FileInfo(Path.Combine(cacheDirectory.FullName, dllCache));
				CachedAssemblyExtension extension = null;
				try
				{
					if (!cacheDirectory.Exists)
						cacheDirectory.Create();

					// The cache is used only when it was written after the DLL last changed, so
					// rebuilding the plugin makes the cache stale.
					if (cacheFile.Exists && cacheFile.LastWriteTime > dllFile.LastWriteTime)
					{
						using (FileStream serializeStream = cacheFile.OpenRead())
						{
							extension = CachedAssemblyExtension.Load(serializeStream);
						}
					}
				}
				catch
				{
					// Read failure isn't an error, we have a fallback we just take the slower path.
				}
				if (extension == null)
				{
					System.Reflection.Assembly asm = Plugin.LoadAssembly(plugin.AssemblyFile, false);
					if (asm != null)
					{
						object obj = Activator.CreateInstance(asm.GetType(plugin.AssemblyExtensionType));
						IAssemblyExtension ext = obj as IAssemblyExtension;
						if (ext != null)
						{
							// The wrapper keeps the live ImageList; Save stores it so the next
							// start can skip loading the assembly.
							extension = new CachedAssemblyExtension(ext);
							FileStream serializeStream = cacheFile.Create();
							extension.Save(serializeStream);
							serializeStream.Close();
						}
					}
				}
				return extension;
			}
			return null;
		}

		/// <summary>
		/// Clears all the cached extension icons
		/// </summary>
		public static void ClearCache()
		{
			// Each file is deleted on its own and failures are ignored, so one locked file does
			// not stop the rest.
			DirectoryInfo info = new DirectoryInfo(Path.Combine(Plugin.ApplicationDirectory, "PluginCache"));
			if (info.Exists)
			{
				foreach (FileInfo file in info.GetFiles())
				{
					try
					{
						file.Delete();
					}
					catch
					{
					}
				}
			}
		}
	}
}
