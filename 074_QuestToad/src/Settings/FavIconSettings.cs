/*
 * Supplies 16x16 favicons for web links from caches held on the shared settings instance.
 * Downloaded bytes sit in SavedFavicons keyed by the URL without its last segment, while
 * loadedImages holds bitmaps built from them plus placeholders, all guarded by a lock on
 * loadedImages. GetFavIcon answers from the cache at once or starts a low-priority thread running
 * FetchIcon, which finds an icon, stores its bytes, drops the stale cached image and raises
 * IconsUpdated through Global.BeginInvoke so callers can ask again.
 */
using System;
using System.Net;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Linq;
using System.IO;
using System.Text;
using System.Threading;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

using Quest.Toad.Plugin;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;
using System.Collections;
using System.Collections.Generic;

namespace Quest.Toad.Settings
{
	[Serializable]
	public sealed class FavIconSettings: ModuleSettings
	{
		/// <summary>
		/// Id under which these settings will be saved.
		/// </summary>
		public const string SettingId = "FavIcons";

		static readonly Regex stripUrl = new Regex(@"[^\/]*(\?.*)?$");
		static readonly Regex regExp = new Regex("<link[^>]*>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

		Hashtable savedFavicons = new Hashtable();
		Dictionary<string, Image> loadedImages = new Dictionary<string, Image>();

		public FavIconSettings()
		{ }

		public FavIconSettings(SerializationInfo sinfo, StreamingContext sc)
			: base(sinfo, sc)
		{ }

		static FavIconSettings Instance
		{
			get
			{
				return (FavIconSettings)ModuleSettings.GetInstance(typeof(FavIconSettings));
			}
		}

		public Hashtable SavedFavicons
		{
			get
			{
				return this.savedFavicons;
			}
			set
			{
				this.savedFavicons = value;
			}
		}

		public static Image GetFavIcon(string url)
		{
			string baseUrl = stripUrl.Replace(url, "");

			if (baseUrl == ToadResolver.ResolveLink("questbasesearch"))
			{
				return Global.ImageList.Images[208];
			}

			// Only resolved links are cached or fetched; any other URL gets the placeholder each
			// time.
			if (ToadResolver.IsResolvedLink(url))
			{
				lock (Instance.loadedImages)
				{
					Image img = GetCachedImage(baseUrl);

					if (img != null)
					{
						return img;
					}

					Thread thread = Plugin.Plugin.CreateThread(FetchIcon);
					thread.Priority = ThreadPriority.Lowest;
					thread.Start(baseUrl);

					// Caching the placeholder makes later calls return it instead of starting
					// another thread; FetchImage removes it once bytes arrive.
					return Instance.loadedImages[baseUrl] = Global.ImageList.Images[477];
				}
			}

			return Global.ImageList.Images[477];
		}


		/// <summary>
		/// Callers must hold the loadedImages lock. Saved bytes are drawn on a white 16x16 bitmap,
		/// first as a 16x16 icon and, if that throws, as any image scaled to fit; caching the
		/// result means each base URL is decoded once.
		/// </summary>
		static Image GetCachedImage(string baseUrl)
		{
			if (Instance.loadedImages.ContainsKey(baseUrl))
			{
				return Instance.loadedImages[baseUrl];
			}
			else if (Instance.savedFavicons.ContainsKey(baseUrl))
			{
				MemoryStream ms = new MemoryStream((byte[])Instance.savedFavicons[baseUrl]);
				Bitmap img = new Bitmap(16, 16);

				using (Graphics gfx = Graphics.FromImage(img))
				{
					gfx.FillRectangle(new SolidBrush(Color.White), 0, 0, 16, 16);

					try
					{
						using (Icon ico = new Icon(ms, 16, 16))
						{
							gfx.DrawIcon(ico, 0, 0);
						}
					}
					catch
					{
						ms.Seek(0, SeekOrigin.Begin);
						using (Image ico1 = Image.FromStream(ms))
						{
							gfx.DrawImage(ico1, new Rectangle(0, 0, 16, 16),
														new Rectangle(new Point(0, 0), ico1.Size),
														GraphicsUnit.Pixel);
						}
					}

					gfx.FillRectangle(new SolidBrush(Color.FromArgb(254, 254, 254)), 0, 15, 1, 1);
				}

				return Instance.loadedImages[baseUrl] = img;
			}

			return null;
		}

		public static Image GetFavIconSyncrounous(string url)
		{
			// When no bytes are saved the fetch runs on this thread under the lock; FetchImage
			// re-enters the same lock without blocking. Returns null if nothing was obtained.
			lock (Instance.loadedImages)
			{
				string baseUrl = stripUrl.Replace(url, "");

				Image img = GetCachedImage(baseUrl);
				if (img != null)
				{
					return img;
				}

				if (!Instance.savedFavicons.ContainsKey(baseUrl))
				{
					FetchIcon(baseUrl);
					img = GetCachedImage(baseUrl);
					if (img != null)
					{
						return img;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Nothing happens offline or for a relative URL; unexpected errors go to the notification
		/// manager instead of ending the worker thread.
		/// </summary>
		static void FetchIcon(object obj)
		{
			try
			{
				if (Util.Internet.IsConnectedToInternet())
				{
					string url = (string)obj;

					Uri uri;
					if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
					{
						return;
					}

					// Search order: an icon link in the page, then in the site root page, then
					// favicon.ico beside the URL, then at the root.
					string iconPath = FindFaviconLocation(uri);

					if (iconPath == null)
					{
						iconPath = FindFaviconLocation(new Uri(uri, "/"));
					}

					bool doUpdate;

					if (iconPath == null)
					{
						doUpdate = FetchImage(new Uri(new Uri(url), "favicon.ico").AbsoluteUri, url);
						if (!doUpdate)
						{
							doUpdate = FetchImage(new Uri(new Uri(url), "/favicon.ico").AbsoluteUri, url);
						}
					}
					else
					{
						doUpdate = FetchImage(iconPath, url);
					}

					if (doUpdate && IconsUpdated != null)
					{
						Global.BeginInvoke(IconsUpdated, null);
					}
				}
			}
			catch (Exception ex)
			{
				Notification.NotificationManager.Exception(obj, ex);
			}
		}

		static bool FetchImage(string url, string baseUrl)
		{
			try
			{
				WebRequest request = WebRequest.Create(url);
				using (WebResponse response = request.GetResponse())
				{
					// A response without a declared length (-1) is refused; otherwise that many
					// bytes are read, stopping early if the stream ends.
					if (0 > response.ContentLength)
					{
						return false;
					}

					using (Stream resp = response.GetResponseStream())
					{
						byte[] ico;

						using (MemoryStream received = new MemoryStream())
						{
							byte[] buffer = new byte[4096];
							long remaining = response.ContentLength;
							while (remaining > 0)
							{
								int count = resp.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining));
								if (count <= 0)
								{
									break;
								}
								received.Write(buffer, 0, count);
								remaining -= count;
							}
							ico = received.ToArray();
						}

						MemoryStream icoStream = new MemoryStream(ico, 0, ico.Length);
						// Decoding only validates the bytes: if neither Icon nor Image accepts
						// them, the outer catch returns false and nothing is stored.
						try
						{
							Icon icon = new Icon(icoStream, 16, 16);
						}
						catch
						{
							icoStream.Seek(0, SeekOrigin.Begin);
							Image image = Image.FromStream(icoStream);
						}

						lock (Instance.loadedImages)
						{
							Instance.savedFavicons[baseUrl] = ico;
							if (Instance.loadedImages.ContainsKey(baseUrl))
							{
								Instance.loadedImages.Remove(baseUrl);
							}
						}

						return true;
					}
				}
			}
			catch
			{
				return false;
			}
		}

		static string FindFaviconLocation(Uri url)
		{
			try
			{
				WebRequest request = WebRequest.Create(url);
				using (WebResponse response = request.GetResponse())
				{
					string contentType = response.ContentType;
					// The text after "charset=", whose length is 8, names the encoding; ISO-8859-1
					// is used when the header has none.
					int offet = contentType.IndexOf("charset", 0);
					string encoding = "ISO-8859-1";

					if (offet >= 0)
					{
						encoding = contentType.Substring(offet + 8, contentType.Length - (offet + 8));
					}

					StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(encoding));

					string html = sr.ReadToEnd();

					for (Match nextMatch = regExp.Match(html); nextMatch.Success; nextMatch = nextMatch.NextMatch())
					{
						string nextValue = nextMatch.Value;

						// Each tag is closed as an empty element so XElement can parse it: <link
						// rel="icon" href="a.ico"> becomes <link rel="icon" href="a.ico"/>.
						if (!nextValue.EndsWith("/>"))
						{
							nextValue = nextValue.Substring(0, nextValue.Length - 1) + "/>";
						}

						using (XmlReader reader = XmlReader.Create(new StringReader(nextValue)))
						{
							try
							{
								XElement doc = XElement.Load(reader);

								string rel = doc.Attribute("rel").Value;

								// rel must equal one of these values exactly, case included, and
								// href is resolved against the page URL; a tag that fails to parse
								// or lacks rel is skipped by the catch.
								if (rel == "icon" || rel == "shortcut icon" || rel == "shortcuticon")
								{
									return new Uri(url, doc.Attribute("href").Value).AbsoluteUri;
								}
							}
							catch
							{
								continue;
							}
						}
					}
				}
			}
			catch
			{
				// Any request or read failure yields null, sending FetchIcon to its next
				// candidate.
				return null;
			}

			return null;
		}

		public static event EventHandler IconsUpdated;
	}
}
