using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Quest.Toad.Util
{
    /// <summary>
    /// A class that provides helpers to read/extract embedded resources.
    /// </summary>
    public sealed class Resources
    {
        /// <summary>
        /// Reads the embedded resource and returns a stream.
        /// </summary>
        /// <param name="resFileName">The resource filename to read</param>
        /// <returns>Returns the stream</returns>
        public static Stream GetResourceStream(string resFileName)
        {
            Assembly thisExe;

            // Resources are read from the assembly containing this code, not from the one that
            // calls it.
            thisExe = Assembly.GetExecutingAssembly();
            return thisExe.GetManifestResourceStream(resFileName);
        }

        /// <summary>
        /// Extract the embedded resource and stores as a file to disk.  Will create
        /// the output file if it doesn't exist.  If it does exist, it will overwrite it.
        /// </summary>
        /// <param name="resFileName">The resource file to extract</param>
        /// <param name="outFileName">The name of the file to save the extracted resource as</param>
        /// <returns>true if successful, false otherwise</returns>
        public static bool ExtractResourceToFile(string resFileName, string outFileName)
        {
            // Any failure, including a resource name that is not found, makes this return false
            // rather than throw.
            Stream resStream;
            FileStream outFile;

            try
            {
                resStream = GetResourceStream(resFileName);
                // FileMode.Create truncates an existing file. If copying fails, both streams stay
                // open until they are finalized.
                outFile = new FileStream(outFileName, FileMode.Create, FileAccess.Write);
                ReadWriteStream(resStream, outFile);
                resStream.Close();
                outFile.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads one stream and writes it out to another.  Useful for saving resources.
        /// Note: does not close the streams.
        /// </summary>
        /// <param name="readStream">The stream to read from.</param>
        /// <param name="writeStream">The stream to write to.</param>
        public static void ReadWriteStream(Stream readStream, Stream writeStream)
        {
            // The copy uses a 256-byte buffer until Read returns 0, so a 1000-byte resource takes
            // four reads plus the final empty one.
            int Length = 256;
            Byte[] buffer = new Byte[Length];
            int bytesRead = readStream.Read(buffer, 0, Length);
            // write the required bytes
            while (bytesRead > 0)
            {
                writeStream.Write(buffer, 0, bytesRead);
                bytesRead = readStream.Read(buffer, 0, Length);
            }
        }
    }
}
