/*
 * Serializes object graphs with BinaryFormatter, either into memory to make a deep copy or into a
 * .bin file. Every object in the graph must be serializable. When no path is given, the file
 * location is derived from the application's startup directory or from an assembly's directory.
 * The Assembly overloads only work out the path and then defer to the string overloads, so a write
 * and a later read meet at the same file.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;

namespace Quest.Compare.General.Sys
{
	public class BinarySerializer
	{
        #region BinarySerializer()
        /// <summary>
        /// A deep copy made through binary serialization.
        /// </summary>
        public static T Clone<T>(T obj)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(stream, obj);
                // The stream is rewound so the formatter reads back the bytes it just wrote.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        public static void SerializeObjects(string sFullFilename, IEnumerable ienumerable)
        {
            if (sFullFilename == null || sFullFilename == string.Empty)
                sFullFilename = Path.ChangeExtension(Application.StartupPath + '\\', "bin");

            BinaryFormatter binaryformatter = new BinaryFormatter();
            // FileMode.Create overwrites any existing file, and FileShare.None blocks other
            // readers while the write is in progress.
            Stream stream = new FileStream(sFullFilename, FileMode.Create, FileAccess.Write, FileShare.None);
            binaryformatter.Serialize(stream, ienumerable);
            stream.Close();
        }

        public static void SerializeObjects(Assembly assembly, IEnumerable ienumerable)
        {
            string sFullPath = string.Empty;
            if (assembly == null)
            {
                // With no assembly, this library's own directory is used, which may differ from
                // the startup directory that the string overload uses.
                sFullPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
            else
            {
                sFullPath = Path.GetDirectoryName(assembly.Location);
            }
            SerializeObjects(Path.ChangeExtension(sFullPath + '\\', "bin"), ienumerable);
        }

        public static IEnumerable DeserializeObjects(string sFullFilename)
        {
                if (sFullFilename == null || sFullFilename == string.Empty)
                sFullFilename = Path.ChangeExtension(Application.StartupPath + '\\', "bin");

            BinaryFormatter binaryformatter = new BinaryFormatter();
            Stream stream = new FileStream(sFullFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The cast with "as" returns null when the stored graph is not an IEnumerable.
            IEnumerable res = binaryformatter.Deserialize(stream) as IEnumerable;
            stream.Close();
            return res;
        }

        public static IEnumerable DeserializeObjects(Assembly assembly)
        {
            string sFullPath = string.Empty;
            if (assembly == null)
            {
                sFullPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
            else
            {
                sFullPath = Path.GetDirectoryName(assembly.Location);
            }
            return DeserializeObjects(Path.ChangeExtension(sFullPath + '\\', "bin"));
        }
        #endregion
    }
}
