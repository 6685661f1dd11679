/*
 * Wraps a link as an information item. The constructor stores five values, four of which are
 * exposed through read-only properties, and showing the details passes the link to
 * BrowserForm.Open. Equality and hashing depend only on the link.
 */
using System;
using DevExpress.XtraBars;

namespace Quest.Toad.Collaborate
{
    public class LinkItem : IInformationItem
    {
        
        public LinkItem(string detailsLink, string author, DateTime timeStamp, string title, string description)
        {
            this.detailsLink = detailsLink;
            this.author=author;
            this.timeStamp=timeStamp;
            this.title=title;
            this.description = description;
        }

        public void ShowItemDetails()
        {
            WebBrowser.BrowserForm.Open(detailsLink);
        }

        /// <summary>
        /// The body is empty, so the menu passed in is returned unchanged.
        /// </summary>
        public void PopulateContextMenu(PopupMenu menu)
        {            
        }

        public string Title
        {
            get { return title; }
        }
        
        public string Description
        {
            get { return description; }
        }
        
        public DateTime Timestamp
        {
            get { return timeStamp; }
        }
        
        public string Author
        {
            get { return author; }
        }

        public override bool Equals(object obj)
        {
            LinkItem l = obj as LinkItem;
            if (l == null) return false;
            // Only the link is compared. Items with the same link but different titles or times
            // are equal, and two null links also match.
            return detailsLink == l.detailsLink;
        }

        public override int GetHashCode()
        {
            // A null link hashes to 0, which agrees with Equals treating null links as equal.
            int result = 0;
            if (detailsLink != null)
                result += detailsLink.GetHashCode();
            return result; 
        }

        public override string ToString()
        {
            // The timestamp uses the current culture's default DateTime format, followed by ":
            // title - author".
            return string.Format("{0}: {1} - {2}", timeStamp, title, author);
        }

        #region Private members

        private string title;
        private DateTime timeStamp;
        private string author;
        private string detailsLink;
        private string description;

        #endregion
    }
}
