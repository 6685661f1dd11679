/*
 * Polls one configured RSS or Atom feed on a background thread and turns each new entry into a
 * link item reported to subscribers. The constructor starts the thread. Each cycle fetches and
 * parses the feed, derives a display name and an icon, strips markup from titles and summaries,
 * and raises item and processing notifications through Global.BeginInvoke. Between cycles the
 * thread waits on a monitor held on the thread object, so Refresh wakes it early and Dispose wakes
 * it and ends the loop. The set of items already seen lasts across cycles, so a refetched entry is
 * not announced twice.
 */
namespace Quest.Toad.Collaborate
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Net;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Xml;
	using System.Xml.Linq;
	
	using Quest.Toad.Notification;
	using Quest.Toad.Plugin;
	using Quest.Toad.Util;
	using Quest.Toad.Settings;
	using Quest.Toad.WebBrowser;
	
	using Image = System.Drawing.Image;
	
	public class RSSSource : IInformationSource, IDisposable
	{
		private readonly CollaborateSettings.RSSSourceSetting settings;
		/// <summary>
		/// Items already announced; it persists across polls so refetched entries the set already
		/// contains are not raised again.
		/// </summary>
		private readonly HashSet<IInformationItem> linkItems = new HashSet<IInformationItem>();
		
		/// <summary>
		/// Starts as the feed host and is replaced by the part of the channel or feed title after
		/// its last hyphen once a fetch succeeds.
		/// </summary>
		private string name;
		
		/// <summary>
		/// Also the monitor object: Refresh, Dispose and the end of each polling cycle lock on it
		/// to signal and to wait.
		/// </summary>
		private readonly Thread pollingThread;
		/// <summary>
		/// Set by Dispose under the lock and checked before each cycle and before each wait.
		/// </summary>
		private bool quit;
		
		private bool processing;
		private static Regex findLink = new Regex("\\<link[^\\>]*\\>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		
		/// <summary>
		/// Favicon fetched while the first-poll flag is set; while it is null, Icon picks a
		/// built-in image instead.
		/// </summary>
		private Image image;
		
		/// <summary>
		/// Turns an HTML fragment into plain text in a fixed order: flatten whitespace, drop head,
		/// script and style blocks, map layout tags to tabs and breaks, remove the remaining tags,
		/// decode a few entities, then shorten runs of breaks and tabs and end lines with CRLF.
		/// </summary>
		private string StripHTML(string source)
		{
			// Source line breaks are flattened to spaces, so only the tag mapping below decides
			// where breaks appear.
			string result = source.Replace("\r", " ");
			result = result.Replace("\n", " ");
			result = result.Replace("\t", string.Empty);
			
			// Collapses runs of spaces, so the tag patterns below see at most one space in each
			// gap.
			result = Regex.Replace(result, @"( )+", " ");
			
			// Each block tag is first normalised to a bare opening and closing tag so that the
			// third pattern can remove the block with its content; the .* is greedy, so with
			// several blocks everything from the first opening tag to the last closing tag is
			// removed.
			result = Regex.Replace(result, @"<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(<head>).*(</head>)", string.Empty, RegexOptions.IgnoreCase);
			
			result = Regex.Replace(result, @"<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(<script>).*(</script>)", string.Empty, RegexOptions.IgnoreCase);
			
			result = Regex.Replace(result, @"<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(<style>).*(</style>)", string.Empty, RegexOptions.IgnoreCase);
			
			// Cells become tabs, br and li become one break, and div, tr and p become two; for
			// example "<p>a<br>b" becomes two breaks, a, one break, b.
			result = Regex.Replace(result, @"<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"<( )*br( )*>", "\r", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"<( )*li( )*>", "\r", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"<( )*tr([^>])*>", "\r\r", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase);
			
			// Any tag still left, closing tags included, is removed.
			result = Regex.Replace(result, @"<[^>]*>", string.Empty, RegexOptions.IgnoreCase);
			
			result = Regex.Replace(result, @" ", " ", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"&bull;", " * ", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"&lsaquo;", "<", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"&rsaquo;", ">", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"&trade;", "(tm)", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"&frasl;", "/", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"&lt;", "<", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"&gt;", ">", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"&copy;", "(c)", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"&reg;", "(r)", RegexOptions.IgnoreCase);
			
			// Any other entity with two to six characters between & and ; is dropped rather than
			// decoded, so the named replacements above must run before this one.
			result = Regex.Replace(result, @"&(.{2,6});", string.Empty, RegexOptions.IgnoreCase);
			result = result.Replace("\n", "\r");
			
			// Removes spaces lying between breaks and tabs, drops tabs lying between two breaks,
			// and keeps a single tab after a break, so the loop below sees unbroken runs.
			result = Regex.Replace(result, @"(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase);
			result = Regex.Replace(result, @"(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase);
			// The patterns grow by one character on each pass and every match is cut to two breaks
			// or four tabs; for example a run of five breaks becomes four on the first pass (one
			// match of three) and two on the second (one match of four).
			string breaks = "\r\r\r";
			string tabs = "\t\t\t\t\t";
			
			for (int index = 0; index < result.Length; index++)
			{
				result = result.Replace(breaks, "\r\r");
				result = result.Replace(tabs, "\t\t\t\t");
				breaks += "\r";
				tabs += "\t";
			} // for
			
			result = result.Replace("\r", "\r\n");
			return result;
		} // Method StripHtml
		
		/// <summary>
		/// Body of the polling thread. It runs until quit is set, or until an exception escapes the
		/// per-cycle handler, which is then reported and ends the thread.
		/// </summary>
		private void StartPolling()
		{
			try
			{
				// Stays true until a fetch is processed without throwing. While it is true, the
				// icon is looked up and the flag is passed with each added item.
				bool getTitleAndImage = true;
				string url = settings.RSSLink;
				// The link is resolved once, before the loop; a failure here reaches the outer
				// catch and ends the thread.
				if (!ToadResolver.IsResolvedLink(url))
				{
					url = ToadResolver.ResolveLink(url);
				}
				
				while (!quit)
				{
					// Set at the start of each cycle; the locked block after the fetch clears it
					// whether or not the fetch failed.
					processing = true;
					Global.BeginInvoke(processingChanged, this, EventArgs.Empty);
					
					try
					{
						WebRequest request = WebRequest.Create(url);
						XDocument doc;
						using (WebResponse response = request.GetResponse())
						using (Stream stream = response.GetResponseStream())
						using (XmlReader reader = XmlReader.Create(stream))
						{
							doc = XDocument.Load(reader);
						}
						// Author and date fall back to these extension namespaces when the plain
						// RSS elements are missing.
						XNamespace jive = "http://www.jivesoftware.com/xmlns/jiveforums/rss";
						XNamespace dc = "http://purl.org/dc/elements/1.1/";
						XNamespace atom = "http://www.w3.org/2005/Atom";
						
						// Handles rss root elements; an Atom document yields nothing here and is
						// handled by the feed loop below.
						foreach (XElement rss in doc.Elements("rss"))
						{
							// Only the first channel title is used; "News - Daily Digest" gives
							// "Daily Digest", and a title with no hyphen is kept whole.
							foreach (XElement titleElement in rss.Elements("channel").Elements("title"))
							{
								name = titleElement.Value;
								int index = name.LastIndexOf('-');
								if (index < 0)
								{
									break;
								}
								name = name.Substring(index + 1).Trim();
								break;
							}
							
							if (getTitleAndImage)
							{
								// found is set before each fetch attempt, so the feed URL itself
								// is tried only when the channel has no link element; with several
								// links, the last fetch that succeeds supplies the image.
								bool found = false;
								foreach (XElement link in rss.Elements("channel").Elements("link"))
								{
									try
									{
										found = true;
										// Relative channel links are resolved against the feed
										// URL.
										image = FavIconSettings.GetFavIconSyncrounous(new Uri(new Uri(url), link.Value).AbsoluteUri);
									}
									catch
									{
									}
								}
								
								if (!found)
								{
									try
									{
										image = FavIconSettings.GetFavIconSyncrounous(url);
									}
									catch
									{
									}
								}
							}
							
							foreach (XElement item in rss.Elements("channel").Elements("item"))
							{
								XElement link = item.Element("link");
								XElement title = item.Element("title");
								XElement description = item.Element("description");
								XElement author = item.Element(jive + "author");
								if (author == null)
								{
									author = item.Element(dc + "creator");
								}
								
								// Items with no date, or with one DateTime.Parse rejects, are
								// stamped with the local time of this poll.
								DateTime timeStamp = DateTime.Now;
								XElement pubDate = item.Element("pubDate");
								if (pubDate == null)
								{
									pubDate = item.Element(dc + "date");
								}
								
								if (pubDate != null)
								{
									try
									{
										timeStamp = DateTime.Parse(pubDate.Value);
									}
									catch (FormatException)
									{
									}
								}
								
								// Entries missing a link or a title are skipped.
								if (link != null && title != null)
								{
									LinkItem li = new LinkItem(link.Value, author != null ? author.Value : null, timeStamp, StripHTML(title.Value), description != null ? StripHTML(description.Value) : null);
									
									// The HashSet decides duplicates, so LinkItem's equality
									// determines whether a refetched entry counts as new.
									if (!linkItems.Contains(li))
									{
										linkItems.Add(li);
										// The first argument tells the receiver whether the item
										// came from the first successful poll.
										Global.BeginInvoke(itemAdded, this, new InformationItemAddedArgs(getTitleAndImage, this, li));
									}
								}
							}
						}
						
						// Atom feeds go through the same steps with Atom element names; only links
						// typed text/html are considered for the icon.
						foreach (XElement feed in doc.Elements(atom + "feed"))
						{
							foreach (XElement titleElement in feed.Elements(atom + "title"))
							{
								name = titleElement.Value;
								int index = name.LastIndexOf('-');
								if (index < 0)
								{
									break;
								}
								name = name.Substring(index + 1).Trim();
								break;
							}
							
							if (getTitleAndImage)
							{
								bool found = false;
								foreach (XElement link in feed.Elements(atom + "link"))
								{
									XAttribute type = link.Attribute("type");
									if (type == null || type.Value != "text/html")
									{
										continue;
									}
									
									string href = link.Attribute("href").Value;
									
									if (!string.IsNullOrEmpty(href))
									{
										try
										{
											found = true;
											image = FavIconSettings.GetFavIconSyncrounous(new Uri(new Uri(url), href).AbsoluteUri);
										}
										catch
										{
										}
									}
								}
								
								if (!found)
								{
									try
									{
										image = FavIconSettings.GetFavIconSyncrounous(url);
									}
									catch
									{
									}
								}
							}
							
							foreach (XElement item in feed.Elements(atom + "entry"))
							{
								// The entry's first Atom link supplies the item URL from its href,
								// whatever its type.
								XElement link = item.Element(atom + "link");
								XElement title = item.Element(atom + "title");
								XElement description = item.Element(atom + "summary");
								XElement authorElement = item.Element(atom + "author");
								XElement author = authorElement != null ? authorElement.Element(atom + "name") : null;
								DateTime timeStamp = DateTime.Now;
								// Only published is read for the timestamp; entries without it get
								// the poll time.
								XElement pubDate = item.Element(atom + "published");
								if (pubDate != null)
								{
									try
									{
										timeStamp = DateTime.Parse(pubDate.Value);
									}
									catch (FormatException)
									{
									}
								}
								
								if (link != null && title != null)
								{
									LinkItem li = new LinkItem(link.Attribute("href").Value, author != null ? author.Value : null, timeStamp, StripHTML(title.Value), description != null ? StripHTML(description.Value) : null);
									
									if (!linkItems.Contains(li))
									{
										linkItems.Add(li);
										Global.BeginInvoke(itemAdded, this, new InformationItemAddedArgs(getTitleAndImage, this, li));
									}
								}
							}
						}
						
						// Reached only when the whole document was processed without an exception,
						// so after a failed fetch the icon lookup and the first-poll flag repeat
						// on the next cycle.
						getTitleAndImage = false;
					}
					catch
					{
					}
					
					// Dispose sets quit under this same lock, so it either happens before the
					// check and prevents the wait, or its pulse ends the wait.
					lock (pollingThread)
					{
						processing = false;
						Global.BeginInvoke(processingChanged, this, EventArgs.Empty);
						
						if (!quit)
						{
							// PollFrequency is in seconds, so 300 waits 300000 ms unless Refresh
							// or Dispose pulses first.
							Monitor.Wait(pollingThread, CollaborateSettings.Instance.PollFrequency * 1000);
						}
					}
				}
			}
			catch (Exception ex)
			{
				NotificationManager.Exception(this, ex);
			} // catch
		} // Method StartPolling

		/// <summary>
		/// Polling starts right away; the initial name is the host of the configured link, and a
		/// link that Uri cannot parse throws before the thread is created.
		/// </summary>
		public RSSSource(CollaborateSettings.RSSSourceSetting settings)
		{
			this.settings = settings;
			name = new Uri(settings.RSSLink).Host;
			pollingThread = Plugin.CreateThread(StartPolling);
			pollingThread.Start();
		}
		
		/// <summary>
		/// Does not wait for the thread: a fetch in progress finishes its cycle, and the loop then
		/// sees quit. Clearing the handler fields drops all subscribers.
		/// </summary>
		public void Dispose()
		{
			lock (pollingThread)
			{
				quit = true;
				Monitor.PulseAll(pollingThread);
			}
			
			itemAdded = null;
			processingChanged = null;
		}
		
		public string Name
		{
			get
			{
				return name;
			}
		}
		
		/// <summary>
		/// Used when no favicon was fetched. Toad links pick an image by the first matching
		/// keyword, in the order tested, and other links get a generic image.
		/// </summary>
		public Image Icon
		{
			get
			{
				if (image != null)
				{
					return image;
				}
				if (settings.RSSLink.StartsWith("toad://"))
				{
					if (settings.RSSLink.Contains("mysql"))
					{
						return Global.ImageList.Images[67];
					}
					if (settings.RSSLink.Contains("sqlserver"))
					{
						return Global.ImageList.Images[69];
					}
					if (settings.RSSLink.Contains("sybase"))
					{
						return Global.ImageList.Images[548];
					}
					if (settings.RSSLink.Contains("db2"))
					{
						return Global.ImageList.Images[192];
					}
					return Global.ImageList.Images[38];
				}
				return Global.ImageList.Images[66];
			}
		}
		
		/// <summary>
		/// Opens the post link in the browser form, and does nothing when no post link is set.
		/// </summary>
		public void ShowNewPost()
		{
			if (CanPost)
			{
				BrowserForm.Open(settings.PostLink);
			}
		}
		
		public bool CanPost
		{
			get
			{
				return !string.IsNullOrEmpty(settings.PostLink);
			}
		}
		
		public bool Processing
		{
			get
			{
				return processing;
			}
		}
		
		/// <summary>
		/// Wakes the polling thread if it is waiting so the next poll starts at once; a pulse sent
		/// while a fetch is running is not remembered.
		/// </summary>
		public void Refresh()
		{
			lock (pollingThread)
			{
				Monitor.PulseAll(pollingThread);
			}
		}
		
		/// <summary>
		/// The accessors use a compare-and-swap loop: the combined delegate is stored only if the
		/// field still holds the value it was built from; otherwise the step is retried with the
		/// new value.
		/// </summary>
		private InformationItemAddedHandler itemAdded;
		public event InformationItemAddedHandler ItemAdded
		{
			add
			{
				InformationItemAddedHandler prevHandler;
				InformationItemAddedHandler newHandler;
				do
				{
					prevHandler = itemAdded;
					newHandler = (InformationItemAddedHandler) Delegate.Combine(prevHandler, value);
				} while (System.Threading.Interlocked.CompareExchange(ref itemAdded, newHandler, prevHandler) != prevHandler);
			}
			remove
			{
				InformationItemAddedHandler prevHandler;
				InformationItemAddedHandler newHandler;
				do
				{
					prevHandler = itemAdded;
					newHandler = (InformationItemAddedHandler) Delegate.Remove(prevHandler, value);
				} while (System.Threading.Interlocked.CompareExchange(ref itemAdded, newHandler, prevHandler) != prevHandler);
			}
		}
		
		/// <summary>
		/// Uses the same lock-free add and remove pattern as ItemAdded.
		/// </summary>
		private EventHandler processingChanged;
		public event EventHandler ProcessingChanged
		{
			add
			{
				EventHandler prevHandler;
				EventHandler newHandler;
				do
				{
					prevHandler = processingChanged;
					newHandler = (EventHandler) Delegate.Combine(prevHandler, value);
				} while (System.Threading.Interlocked.CompareExchange(ref processingChanged, newHandler, prevHandler) != prevHandler);
			}
			remove
			{
				EventHandler prevHandler;
				EventHandler newHandler;
				do
				{
					prevHandler = processingChanged;
					newHandler = (EventHandler) Delegate.Remove(prevHandler, value);
				} while (System.Threading.Interlocked.CompareExchange(ref processingChanged, newHandler, prevHandler) != prevHandler);
			}
		}
	} // Class RSSSource
} // Namespace
