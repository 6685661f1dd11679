namespace Quest.Toad.Collaborate
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;
	
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	
	using Quest.Toad.Controls;
	using Quest.Toad.Gui.Confirmations;
	using Quest.Toad.Notification;
	using Quest.Toad.Plugin;
	using Quest.Toad.Util;
	
	using TweetSharp.Fluent;
	using TweetSharp.Model;
	
	using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
	using Image = System.Drawing.Image;
	
	/// <summary>
	/// Polls the Twitter home timeline of the account in the collaboration settings on a background
	/// thread and raises ItemAdded once for each new status. Posts (and the replies TwitterItem
	/// prefills) are typed in SendButton, which the collaboration panel shows inline.
	/// </summary>
	public class TwitterSource : IInformationSource, IDisposable
	{
		private readonly CollaborateControl collaborateControl;
		private readonly ButtonEdit sendButton;
		private readonly TwitterClientInfo clientInfo = new TwitterClientInfo();
		private readonly HashSet<IInformationItem> items = new HashSet<IInformationItem>();
		
		private readonly Thread pollingThread;
		private bool quit;
		private bool processing;
		
		public TwitterSource(CollaborateControl control)
		{
			collaborateControl = control;
			clientInfo.ClientName = Global.ApplicationTitle;
			
			sendButton = new ButtonEdit();
			sendButton.Dock = DockStyle.Bottom;
			sendButton.Visible = false;
			sendButton.Properties.Buttons.Clear();
			sendButton.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Glyph, Global.GetString(typeof(TwitterSource), "Send")));
			sendButton.ButtonClick += new ButtonPressedEventHandler(sendButton_ButtonClick);
			sendButton.KeyDown += new KeyEventHandler(sendButton_KeyDown);
			
			pollingThread = Plugin.CreateThread(StartPolling);
			pollingThread.Start();
		}
		
		private IFluentTwitter CreateRequest()
		{
			return FluentTwitter.CreateRequest(clientInfo)
				.AuthenticateWith(
					"YOUR_TWITTER_CONSUMER_KEY",
					"YOUR_TWITTER_CONSUMER_SECRET",
					Encryption.Decrypt(CollaborateSettings.Instance.TwitterToken),
					Encryption.Decrypt(CollaborateSettings.Instance.TwitterSecret));
		}
		
		private void StartPolling()
		{
			try
			{
				bool initialFill = true;
				while (!quit)
				{
					processing = true;
					Global.BeginInvoke(processingChanged, this, EventArgs.Empty);
					
					try
					{
						// No answer (no connection, or the account is not authorized) leaves the list
						// as it is.
						IEnumerable<TwitterStatus> statuses = CreateRequest().Statuses().OnHomeTimeline().AsJson().Request().AsStatuses();
						if (statuses != null)
						{
							string list = CollaborateSettings.Instance.TwitterList;
							foreach (TwitterStatus status in statuses)
							{
								// With TwitterOnlyList only the statuses that carry the list's tag are
								// shown.
								if (CollaborateSettings.Instance.TwitterOnlyList && !string.IsNullOrEmpty(list) && (status.Text == null || !status.Text.Contains(list)))
								{
									continue;
								}
								TwitterItem item = new TwitterItem(this, status);
								if (!items.Contains(item))
								{
									items.Add(item);
									Global.BeginInvoke(itemAdded, this, new InformationItemAddedArgs(initialFill, this, item));
								}
							}
							initialFill = false;
						}
					}
					catch
					{
					}
					
					lock (pollingThread)
					{
						processing = false;
						Global.BeginInvoke(processingChanged, this, EventArgs.Empty);
						
						if (!quit)
						{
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
		/// Posts the typed text as a status; when Twitter takes it the box is cleared and hidden and
		/// the timeline is read again.
		/// </summary>
		private void Send()
		{
			string text = sendButton.Text.Trim();
			if (text.Length == 0)
			{
				return;
			}
			
			if (CreateRequest().Statuses().Update(text).AsJson().Request().IsTwitterError)
			{
				ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, Name, Global.GetString(typeof(TwitterSource), "Twitter did not accept the post. Check the Twitter account in the collaboration settings."));
				return;
			}
			
			sendButton.Text = string.Empty;
			sendButton.Visible = false;
			Refresh();
		}
		
		private void sendButton_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			Send();
		}
		
		private void sendButton_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return)
			{
				e.Handled = true;
				Send();
			}
			else if (e.KeyData == Keys.Escape)
			{
				e.Handled = true;
				sendButton.Visible = false;
			}
		}
		
		public CollaborateControl CollaborateControl
		{
			get
			{
				return collaborateControl;
			}
		}
		
		public ButtonEdit SendButton
		{
			get
			{
				return sendButton;
			}
		}
		
		public TwitterClientInfo ClientInfo
		{
			get
			{
				return clientInfo;
			}
		}
		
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
			
			itemAdded = null;
			processingChanged = null;
			sendButton.Dispose();
		}
		
		public string Name
		{
			get
			{
				return "Twitter";
			}
		}
		
		public Image Icon
		{
			get
			{
				return Global.ImageList.Images[Icons.Twitter];
			}
		}
		
		/// <summary>
		/// Shows the post box, starting with the list's tag so that the post shows in the list.
		/// </summary>
		public void ShowNewPost()
		{
			string list = CollaborateSettings.Instance.TwitterList;
			sendButton.Text = string.IsNullOrEmpty(list) ? string.Empty : list + " ";
			collaborateControl.SetInlineEditControl(sendButton);
			sendButton.Focus();
			sendButton.SelectionStart = sendButton.Text.Length;
		}
		
		public bool CanPost
		{
			get
			{
				return true;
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
				Monitor.PulseAll(pollingThread);
			}
		}
		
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
	} // Class TwitterSource
} // Namespace
