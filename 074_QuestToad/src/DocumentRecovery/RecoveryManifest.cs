/*
 * Keeps an in-memory list of recovery entries and writes it as XML whenever it changes. A new
 * manifest gets a unique file name in the recovery folder, while LoadManifest reads an existing
 * file under its own name without opening it for writing. The first save creates the file and
 * keeps the stream open for the life of the object. Each later save rewrites the file in place,
 * and DeleteManifest releases the stream before removing the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Quest.Toad.DocumentRecovery
{
    /// <summary>
    /// The list of one program instance's documents kept for recovery, in a file
    /// Manifest*.xml of the recovery folder. The instance keeps its manifest file open, so that
    /// another instance sees it as locked and leaves its documents alone.
    /// </summary>
    public sealed class RecoveryManifest
    {
        /// <summary>
        /// Shared by all instances; the root element name gives the saved list the RecoveryManifest
        /// name for reading back.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<RecoveryInfo>), new XmlRootAttribute("RecoveryManifest"));
        private readonly List<RecoveryInfo> recoveryInfo = new List<RecoveryInfo>();
        private string manifestFileName;
        /// <summary>
        /// Null until the first save and again after DeleteManifest. While it is open, other
        /// processes may only read the file.
        /// </summary>
        private FileStream stream;

        public RecoveryManifest()
        {
            // A GUID in N format gives 32 hex digits with no dashes, so every instance writes to a
            // distinct file.
            manifestFileName = Path.Combine(DocumentRecoveryManager.DocumentsRecoveryFolder, "Manifest" + Guid.NewGuid().ToString("N") + ".xml");
        }

        public static RecoveryManifest LoadManifest(string fileName)
        {
            RecoveryManifest manifest = new RecoveryManifest();
            manifest.manifestFileName = fileName;
            // The read stream is closed before returning, so a loaded manifest holds no open
            // stream until it is saved.
            using (FileStream file = File.OpenRead(fileName))
                manifest.recoveryInfo.AddRange((List<RecoveryInfo>)serializer.Deserialize(file));
            return manifest;
        }

        public List<RecoveryInfo> RecoveryInfo
        {
            get { return recoveryInfo; }
        }

        public int DocumentCount
        {
            get { return recoveryInfo.Count; }
        }

        public string ManifestFileName
        {
            get { return manifestFileName; }
        }

        /// <summary>
        /// Records that the document was saved for recovery now.
        /// </summary>
        public void SaveDocumentManifest(string documentFileName, string recoveryFileName)
        {
            // Entries are keyed by recovery file name, compared without regard to case, so saving
            // the same recovery file again updates its entry instead of adding a new one.
            RecoveryInfo info = Find(recoveryFileName);
            if (info == null)
            {
                info = new RecoveryInfo();
                info.RecoveryFileName = recoveryFileName;
                recoveryInfo.Add(info);
            }
            info.DocumentFileName = documentFileName;
            info.LastSaveTime = DateTime.Now;
            SaveManifest();
        }

        public void DeleteDocumentManifest(string recoveryFileName)
        {
            RecoveryInfo info = Find(recoveryFileName);
            if (info != null)
                recoveryInfo.Remove(info);
            // The manifest is rewritten even when no entry matched.
            SaveManifest();
        }

        public void SaveManifest()
        {
            if (stream == null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(manifestFileName));
                // FileMode.Create truncates any file that already exists.
                stream = new FileStream(manifestFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            }
            // Cut to zero length, which also moves the position to the start. Otherwise a shorter
            // list would leave the tail of the previous XML after the new one.
            stream.SetLength(0);
            serializer.Serialize(stream, recoveryInfo);
            // Flushed so that the file on disk holds the whole list after every change.
            stream.Flush();
        }

        public void DeleteManifest()
        {
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
            // File.Delete does nothing when the file does not exist.
            File.Delete(manifestFileName);
        }

        private RecoveryInfo Find(string recoveryFileName)
        {
            return recoveryInfo.Find(i => string.Equals(i.RecoveryFileName, recoveryFileName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
