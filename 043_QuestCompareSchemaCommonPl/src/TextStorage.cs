/*
 * Holds one string either in memory or in a file written as UTF-16, chosen by StorageType. Memory
 * keeps it in memory, and HDD keeps it on disk unless the file cannot be created, in which case it
 * becomes Memory. Undefined keeps strings of up to 20480 characters in memory and larger ones on
 * disk. A failed file write falls back to memory. Dispose or the finalizer closes the file and
 * deletes it.
 */
namespace Quest.Compare.Schema.Common.Pl
{
	using System;
	using Quest.Compare.General.SysInterfaces;
	using Quest.Compare.Schema.Common.PlInterfaces;

	/// <summary>
	/// TextStorage.
	/// </summary>
	public class TextStorage : IDisposable
	{
		//========================================================
		private static readonly int m_nSizeLimitForMemory = 1024*20;  //20kb limit
		/// <summary>
		/// Non-null only while the text is held in memory; the getter prefers it over the file.
		/// </summary>
		private string m_sMemoryText = null;
		//========================================================
		StorageType m_StorageType;
		private string m_sPath = null;
		private System.IO.FileStream m_FileStream = null;
		/// <summary>
		/// Tracks whether Text was set to null, separately from where a non-null value is kept.
		/// </summary>
		private bool m_bIsNull = true;

		public TextStorage()
		{
			Init(null, StorageType.Undefined);
		}
		public TextStorage(StorageType TypeOfStorage)
		{
			Init(null, TypeOfStorage);
		}
		public TextStorage(string Path)
		{
			Init(Path, StorageType.HDD);
		}

		~TextStorage()
		{
			if(m_FileStream != null)
			{
				m_FileStream.Close();
			}
			if(m_sPath != null)
			{
				System.IO.File.Delete(m_sPath);
			}
		}

		public string Text
		{
			get
			{
				if(m_bIsNull)
					return null;
				return m_sMemoryText == null ? LoadText() : m_sMemoryText;
			}
			set
			{
				m_bIsNull = (value == null);
				// Cleared first so an earlier in-memory value cannot hide text now written to the
				// file. The size limit compares characters, not bytes.
				m_sMemoryText = null;
				if(!m_bIsNull && (
					m_StorageType == StorageType.Memory ||
					(m_StorageType == StorageType.Undefined && value.Length <= m_nSizeLimitForMemory)))
				{
					m_sMemoryText = value;
				}else if(!m_bIsNull && (
					m_StorageType == StorageType.HDD ||
					m_StorageType == StorageType.Undefined))
					SaveText(value);
			}

		}
		

		private void Init(string sPath, StorageType TypeOfStorage)
		{
			if(sPath == null)
			{
				m_sPath = PLHelperCommonPL.GetTempFileName();
			}else
				m_sPath = sPath;

			m_StorageType = TypeOfStorage;

			if(m_StorageType == StorageType.HDD)
			{
				try
				{
					// FileMode.Create truncates an existing file. If the file cannot be opened,
					// the storage switches to Memory and drops a caller-given path so that file is
					// not deleted later. A generated temp path is kept.
					m_FileStream = new System.IO.FileStream(m_sPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
				}
				catch
				{
					m_StorageType = StorageType.Memory;
					if(sPath != null)
						m_sPath = null;
				}
			}
		}

		private string LoadText()
		{
			if(m_sMemoryText != null)
				return m_sMemoryText;

			try
			{
				if(m_FileStream != null)
				{
					m_FileStream.Close();
				}
				m_FileStream = new System.IO.FileStream(m_sPath, 
					System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read, System.IO.FileShare.None);
				System.IO.StreamReader sr = new System.IO.StreamReader(m_FileStream, System.Text.Encoding.Unicode);
				string sText = sr.ReadToEnd();
				sr.Close();
				return sText;
			}
			catch
			{
				// A read failure returns this marker text instead of throwing.
				return "<!-- IO Error. Can not read string. -->";
			}
		}

		private void SaveText(string sValue)
		{
			m_sMemoryText = null;

			try
			{
				if(m_FileStream != null)
				{
					m_FileStream.Close();
				}
				m_FileStream = new System.IO.FileStream(m_sPath, 
					System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				System.IO.StreamWriter sw = new System.IO.StreamWriter(m_FileStream, System.Text.Encoding.Unicode);
				sw.Write(sValue);
				sw.Close();
			}
			catch
			{
				// If the file cannot be written, the value stays in memory, so Text still returns
				// it.
				m_sMemoryText = sValue;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Leaves the storage empty: Text reads null until it is set again.
		/// </summary>
		public void Dispose()
		{
			if(m_FileStream != null)
			{
				m_FileStream.Close();
			}
			if(m_sPath != null)
			{
				System.IO.File.Delete(m_sPath);
			}
			m_FileStream = null;
			m_sPath = null;
			m_sMemoryText = null;
			m_sPath = null;
			m_bIsNull =  true;
		}

		#endregion
	}
}
