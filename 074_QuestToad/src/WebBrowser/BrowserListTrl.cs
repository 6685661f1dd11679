/*
 * Lists a local or FTP folder as trls: subfolders become BrowserListTrl again and files become
 * BrowserTrl pages. Each child's location is the folder's location with one trailing slash plus
 * the escaped name. A "file" location is decoded to a path and read from disk; any other scheme is
 * listed with an FTP ListDirectory request.
 */
using System;
using System.IO;
using System.Net;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.WebBrowser
{
    /// <summary>
    /// A local folder or an FTP folder: lists its subfolders (as folder lists again) and its files
    /// (as <see cref="BrowserTrl"/> pages).
    /// </summary>
    public sealed class BrowserListTrl : BaseTrl, ITrlList, ITrlImages
    {
        public BrowserListTrl(string uri): base(uri)
        {
            Name = uri;
        }

        public TrlCollection GetTrls()
        {
            TrlCollection trls = new TrlCollection();
            string parent = Location.TrimEnd('/') + "/";
            if (TrlParser.GetScheme(this) == "file")
            {
                string path = WebTrlScheme.DecodePath(Location);
                foreach (string dir in Directory.GetDirectories(path))
                    trls.Add(new BrowserListTrl(parent + Uri.EscapeDataString(Path.GetFileName(dir))));
                foreach (string file in Directory.GetFiles(path))
                    trls.Add(new BrowserTrl(parent + Uri.EscapeDataString(Path.GetFileName(file))));
            }
            else
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(Location);
                request.Method = WebRequestMethods.Ftp.ListDirectory;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string name;
                    // The listing has one name per line, read until the stream ends.
                    while ((name = reader.ReadLine()) != null)
                    {
                        // FTP gives names only: a name without an extension is taken for a folder.
                        if (name.Length == 0) continue;
                        string child = parent + Uri.EscapeDataString(name);
                        trls.Add(Path.HasExtension(name) ? (ITrl)new BrowserTrl(child) : new BrowserListTrl(child));
                    }
                }
            }
            return trls;
        }

        /// <summary>The folder image.</summary>
        public int ImageIndex { get { return 162; } }

        public int SelectedImageIndex { get { return ImageIndex; } }

        /// <summary>
        /// -1 means no state image is shown.
        /// </summary>
        public int StateImageIndex { get { return -1; } }
    }
}
