/*
 * Writes any IEnumerable object graph to a file with BinaryFormatter and reads it back; the reader
 * returns null when the stored root is not IEnumerable. The assembly overloads resolve a folder
 * and pass it to the file-name overloads. That folder is the given assembly's, or the executing
 * assembly's when null. A null or empty file name falls back to the application's startup folder.
 */
using System.IO;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Quest.DBAdmin.Common.Sys
{
	public class BinarySerializer
	{
		public static void SerializeObjects(string sFullFilename, IEnumerable ienumerable)
		{
			// Path.ChangeExtension finds no extension on a path ending in a backslash, so it
			// appends one and yields a file named .bin inside the startup folder.
			if (sFullFilename == null || sFullFilename == string.Empty)
				sFullFilename = 
					Path.ChangeExtension(Application.StartupPath + '\\', "bin");

			IFormatter			iformatter = new BinaryFormatter();
			// FileMode.Create replaces an existing file, and FileShare.None keeps other readers
			// out until the stream is closed.
			Stream					serializationStream = 
				new FileStream(
				sFullFilename,
				FileMode.Create,
				FileAccess.Write,
				FileShare.None);
			
			  iformatter.Serialize(serializationStream, ienumerable);
				serializationStream.Close();
		}

		public static void SerializeObjects(Assembly assembly, IEnumerable ienumerable)
		{
			string sPath = string.Empty;

			if (assembly == null)
				sPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			else
				sPath = Path.GetDirectoryName(assembly.Location);

			SerializeObjects(Path.ChangeExtension(sPath + '\\', "bin"), ienumerable);
		}

		public static IEnumerable DeserializeObjects(string sFullFilename)
		{
			if (sFullFilename == null || sFullFilename == string.Empty)
				sFullFilename = 
					Path.ChangeExtension(Application.StartupPath + '\\', "bin");

			IFormatter			jFormatter = new BinaryFormatter();
			// FileMode.Open throws when the file is absent; other readers may open it at the same
			// time.
			Stream					deserializationStream = 
				new FileStream(sFullFilename, 
				FileMode.Open, 
				FileAccess.Read, 
				FileShare.Read);

			IEnumerable				ienum = jFormatter.Deserialize(deserializationStream) as IEnumerable;
			deserializationStream.Close();

			return	ienum;
		}

		public static IEnumerable DeserializeObjects(Assembly assembly)
		{
			string sPath = string.Empty;

			if (assembly == null)
				sPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			else
				sPath = Path.GetDirectoryName(assembly.Location);

			return	DeserializeObjects(Path.ChangeExtension(sPath + '\\', "bin"));

		}
	}
}
