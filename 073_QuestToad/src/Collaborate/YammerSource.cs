/*
 * Polls a Yammer messages endpoint on a dedicated thread, reads the JSON reply as XML and turns
 * each message that has a plain-text body and a web link into a LinkItem. The polling loop,
 * Refresh and Dispose share pollingThread as a monitor: the loop waits on it between polls,
 * Refresh pulses it to poll early, and Dispose sets quit and pulses it to end the loop. Every
 * event is raised through Global.BeginInvoke. linkItems remembers what was already reported, so a
 * message seen again on a later poll raises nothing.
 */
namespace Quest.Toad.Collaborate
{
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Runtime.Serialization.Json;
	using System.Threading;
	using System.Xml;
	using System.Xml.Linq;
	
	using Quest.Toad.Controls;
	using Quest.Toad.Notification;
	using Quest.Toad.Plugin;
	using Quest.Toad.Util;
	
	using Image = System.Drawing.Image;
	
	/// <summary>
	/// Polls the Yammer messages of the account in the collaboration settings on a background
	/// thread and raises ItemAdded once for each new message; a message opens at its web link.
	/// </summary>
	public class YammerSource : IInformationSource, IDisposable
	{
		private const string MessagesUrl = "https://www.yammer.com/api/v1/messages.json";
		
		/// <summary>
		/// Items already reported; HashSet.Contains goes through LinkItem's Equals and GetHashCode,
		/// so that type decides whether two polls of one message match.
		/// </summary>
		private readonly HashSet<IInformationItem> linkItems = new HashSet<IInformationItem>();
		
		/// <summary>
		/// Besides running the loop, this object is the lock and monitor shared by StartPolling,
		/// Refresh and Dispose.
		/// </summary>
		private readonly Thread pollingThread;
		/// <summary>
		/// Written only under the lock in Dispose; the loop reads it at the top of each pass and
		/// again before waiting.
		/// </summary>
		private bool quit;
		/// <summary>
		/// True while a request is in flight; Processing reads it without taking the lock.
		/// </summary>
		private bool processing;
		
		public YammerSource(CollaborateControl control)
		{
			// Polling starts from the constructor, so the first request runs at once without
			// waiting for Refresh.
			pollingThread = Plugin.CreateThread(StartPolling);
			pollingThread.Start();
		}
		
		/// <summary>
		/// The account's token and secret sign the request (OAuth, plain-text signature over HTTPS).
		/// </summary>
		private static string AuthorizationHeader()
		{
			// The timestamp is whole seconds since the Unix epoch in UTC and the nonce is a new
			// GUID without dashes; the PLAINTEXT signature is the consumer secret and the escaped
			// decrypted token secret joined by %26, the escaped ampersand.
			return string.Format("OAuth oauth_consumer_key=\"{0}\", oauth_token=\"{1}\", oauth_signature_method=\"PLAINTEXT\", oauth_timestamp=\"{2}\", oauth_nonce=\"{3}\", oauth_version=\"1.0\", oauth_signature=\"{4}%26{5}\"",
				"YOUR_YAMMER_CONSUMER_KEY",
				Uri.EscapeDataString(Encryption.Decrypt(CollaborateSettings.Instance.YammerToken)),
				(long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds,
				Guid.NewGuid().ToString("N"),
				"YOUR_YAMMER_CONSUMER_SECRET",
				Uri.EscapeDataString(Encryption.Decrypt(CollaborateSettings.Instance.YammerSecret)));
		}
		
		private void StartPolling()
		{
			try
			{
				// Stays true until a poll completes, so items from the first successful poll are
				// flagged as the initial fill even if earlier requests failed.
				bool initialFill = true;
				while (!quit)
				{
					// Set before the request so that Processing reads true and listeners are told
					// while the request runs.
					processing = true;
					Global.BeginInvoke(processingChanged, this, EventArgs.Empty);
					
					// A failure in one poll, whether network, sign-in or parsing, is swallowed
					// here, so the loop still reaches the wait and tries again after the next
					// interval.
					try
					{
						WebRequest request = WebRequest.Create(MessagesUrl);
						request.Headers[HttpRequestHeader.Authorization] = AuthorizationHeader();
						XDocument doc;
						using (WebResponse response = request.GetResponse())
						{
							// JsonReaderWriterFactory maps JSON objects to elements named by their
							// keys and array entries to child elements, which is why references
							// and messages are walked with Elements().
							doc = XDocument.Load(JsonReaderWriterFactory.CreateJsonReader(response.GetResponseStream(), XmlDictionaryReaderQuotas.Max));
						}
						
						// The senders are listed once among the references, by id.
						Dictionary<string, string> names = new Dictionary<string, string>();
						foreach (XElement reference in doc.Root.Elements("references").Elements())
						{
							// A later reference with the same id overwrites an earlier one;
							// full_name is preferred, with name as the fallback.
							names[(string)reference.Element("id")] = (string)reference.Element("full_name") ?? (string)reference.Element("name");
						}
						
						foreach (XElement message in doc.Root.Elements("messages").Elements())
						{
							XElement body = message.Element("body");
							string text = body != null ? (string)body.Element("plain") : null;
							string link = (string)message.Element("web_url");
							if (link == null || text == null)
							{
								continue;
							}
							
							string author;
							// An unknown or missing sender leaves author null.
							names.TryGetValue((string)message.Element("sender_id") ?? string.Empty, out author);
							DateTime timeStamp = DateTime.Now;
							// TryParse writes its out value even when it fails, leaving
							// DateTime.MinValue when created_at is missing or unreadable.
							DateTime.TryParse((string)message.Element("created_at"), out timeStamp);
							
							LinkItem li = new LinkItem(link, author, timeStamp, text, null);
							// Only unseen items are stored and raised, so a message returned by
							// every poll is reported once.
							if (!linkItems.Contains(li))
							{
								linkItems.Add(li);
								Global.BeginInvoke(itemAdded, this, new InformationItemAddedArgs(initialFill, this, li));
							}
						}
						initialFill = false;
					}
					catch
					{
					}
					
					// quit is checked under the lock, so a Dispose that ran during the request is
					// seen here, and a later Dispose cannot pulse until Wait releases the lock;
					// the stop request is not lost.
					lock (pollingThread)
					{
						processing = false;
						Global.BeginInvoke(processingChanged, this, EventArgs.Empty);
						
						if (!quit)
						{
							// PollFrequency is in seconds; a value of 60 waits up to 60000 ms, or
							// less if Refresh or Dispose pulses.
							Monitor.Wait(pollingThread, CollaborateSettings.Instance.PollFrequency * 1000);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Only exceptions outside the per-poll try reach here, and they end the thread.
				NotificationManager.Exception(this, ex);
			} // catch
		} // Method StartPolling
		
		/// <summary>
		/// Asks the poller to stop and wakes it; a request already running still finishes.
		/// </summary>
		public void Dispose()
		{
			lock (pollingThread)
			{
				quit = true;
				Monitor.PulseAll(pollingThread);
			}
			
			// Clearing the delegates means later BeginInvoke calls from a request still running no
			// longer pass the old handlers.
			itemAdded = null;
			processingChanged = null;
		}
		
		public string Name
		{
			get
			{
				return "Yammer";
			}
		}
		
		public Image Icon
		{
			get
			{
				return Global.ImageList.Images[Icons.Yammer];
			}
		}
		
		public void ShowNewPost()
		{
		}
		
		public bool CanPost
		{
			get
			{
				// Posting is not offered, in line with the empty ShowNewPost.
				return false;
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
		/// Wakes the poller at once instead of waiting for the next interval.
		/// </summary>
		public void Refresh()
		{
			lock (pollingThread)
			{
				// If the poller is in the middle of a request, nothing is waiting, so this pulse
				// has no effect and the next wait runs its full interval.
				Monitor.PulseAll(pollingThread);
			}
		}
		
		/// <summary>
		/// Private backing delegate, so that Dispose can clear every handler at once.
		/// </summary>
		private InformationItemAddedHandler itemAdded;
		public event InformationItemAddedHandler ItemAdded
		{
			add
			{
				itemAdded += value;
			}
			remove
			{
				itemAdded -= value;
			}
		}
		
		private EventHandler processingChanged;
		public event EventHandler ProcessingChanged
		{
			add
			{
				processingChanged += value;
			}
			remove
			{
				processingChanged -= value;
			}
		}
	} // Class YammerSource
} // Namespace
