/*
 * Wraps one Twitter status as an information item for the collaboration feed, exposing its text,
 * author and local creation time. Opening an item launches the first link found in the text in the
 * built-in browser and pre-fills the source's send box with an @reply to the author, adding the
 * configured list tag when the text contains it. The context menu gains a Retweet entry and one
 * entry per link in the text, and these entries are disposed when the menu closes. Equality and
 * hashing use the status Id, so two wrappers of the same status compare equal.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TweetSharp.Fluent;
using TweetSharp.Model;
using DevExpress.XtraBars;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;

namespace Quest.Toad.Collaborate
{
    class TwitterItem : IInformationItem
    {
        private TwitterStatus item;
        private TwitterSource twitter;

        static private ItemClickEventHandler cs;
        /// <summary>
        /// Case-insensitive match for http, https or ftp URLs whose host ends in a dot and two or
        /// three letters, with an optional port and path; ShowItemDetails uses only the first
        /// match, PopulateContextMenu every match.
        /// </summary>
        private static Regex findLink = new Regex(@"(http|https|ftp)\://[a-z0-9\-\.]+\.[a-z]{2,3}(:[a-z0-9]*)?/?([a-zA-Z0-9\-\._\?\,\'/\\\+&%\$#\=~])*", RegexOptions.IgnoreCase);

        public TwitterItem(TwitterSource twitter, TwitterStatus item)
        {
            this.twitter = twitter;
            this.item = item;
        }

        #region IInformationItem Members

        public void ShowItemDetails()
        {
            // Groups[0] is the whole matched URL; later links in the text are ignored here.
            Match mp = findLink.Match(Title);
            if (mp.Success)
            {
                BrowserForm.Open(mp.Groups[0].Value);
            }
            // Example: with TwitterList "#team" and a status by "user1" containing "#team", the
            // box becomes "@user1 #team "; otherwise it becomes "@user1 ". The trailing space lets
            // typing continue straight on.
            if (!string.IsNullOrEmpty(CollaborateSettings.Instance.TwitterList) && Title.Contains(CollaborateSettings.Instance.TwitterList))
            {
                twitter.SendButton.Text = string.Format("@{0} {1} ", this.Author, CollaborateSettings.Instance.TwitterList);
            }
            else
            {
                twitter.SendButton.Text = string.Format("@{0} ", this.Author);
            }
            twitter.SendButton.Focus();
            // The caret is placed at the end so the user types after the prefix instead of over
            // it.
            twitter.SendButton.SelectionStart = twitter.SendButton.Text.Length;
            twitter.CollaborateControl.SetInlineEditControl(twitter.SendButton);
        }

        public void PopulateContextMenu(PopupMenu menu)
        {
            List<BarButtonItem> items = new List<BarButtonItem>();
            Match mp = findLink.Match(Title);
            bool first = true;
            // New entries are inserted before the menu's current last link, keeping that link at
            // the bottom; this requires the menu to already hold at least one link.
            BarItemLink last = menu.ItemLinks[menu.ItemLinks.Count - 1];
            BarButtonItem butRe = new BarButtonItem(menu.Manager, "Retweet");
            butRe.ItemClick += (sender, args) =>
            {
                // The stored token and secret are decrypted when the button is clicked; the status
                // is retweeted with original attribution and the source is then refreshed to show
                // it.
                IFluentTwitter fluent = FluentTwitter.CreateRequest(twitter.ClientInfo)
                    .AuthenticateWith(
                        "YOUR_TWITTER_CONSUMER_KEY",
                        "YOUR_TWITTER_CONSUMER_SECRET",
                        Encryption.Decrypt(CollaborateSettings.Instance.TwitterToken),
                        Encryption.Decrypt(CollaborateSettings.Instance.TwitterSecret));
                fluent.Statuses().Retweet(this.item, RetweetMode.RetweetAndPrependOriginalAttribution).AsJson().Request();
                this.twitter.Refresh();
            };
            butRe.ImageIndex = 676;
            menu.InsertItem(last, butRe).BeginGroup = true;
            items.Add(butRe);

            // One button per link; only the first link button starts a new group, so all links sit
            // together below the Retweet group.
            for (; mp.Success; mp = mp.NextMatch())
            {
                BarButtonItem but = new BarButtonItem(menu.Manager, mp.Value);
                but.ImageIndex = 66;
                but.ItemClick += (sender, args) =>
                {
                    // The caption is the matched URL, so the handler reads the address back from
                    // the clicked item.
                    BrowserForm.Open(args.Item.Caption);
                };
                menu.InsertItem(last, but).BeginGroup = first;
                first = false;
                items.Add(but);
            }
            // The buttons are made anew on every popup, so they are disposed when it closes to
            // keep them from piling up in the bar manager.
            menu.CloseUp += (sender, args) =>
                {
                    foreach (BarButtonItem item in items)
                        item.Dispose();
                };
        }

        public string Title
        {
            get { return item.Text; }
        }

        public string Description
        {
            // A status has no separate description; its whole text is the Title.
            get { return null; }
        }

        public DateTime Timestamp
        {
            get
            {
                DateTime dt = item.CreatedDate;
                return dt.ToLocalTime();
            }
        }

        public string Author
        {
            get { return item.User.ScreenName; }
        }

        #endregion

        #region Equals
        public override bool Equals(object obj)
        {
            TwitterItem other = obj as TwitterItem;
            // Identity rests only on the status Id, consistent with GetHashCode below.
            return (other != null && other.item.Id == this.item.Id);
        }
        public override int GetHashCode()
        {
            return this.item.Id.GetHashCode();
        }
        #endregion
    }
}
