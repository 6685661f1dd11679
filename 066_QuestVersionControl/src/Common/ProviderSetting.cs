/*
 * Holds the connection settings for one version-control provider: provider identifier,
 * credentials, server, working directory, root folder, a subtype and an opaque cloneable block of
 * custom settings. Two setters guard dependent state: changing an already-set provider identifier
 * clears the stored login flag, and changing an already-set subtype drops the custom settings. The
 * password is kept only while SavePassword is true, so SavePassword has to be set before Password.
 * Clone copies the fields directly, and serialization is handed to Util.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Quest.VersionControl.Common
{
	/// <summary>
	/// Because the class implements ISerializable, the runtime uses the (SerializationInfo,
	/// StreamingContext) constructor and GetObjectData below instead of default field
	/// serialization.
	/// </summary>
	[Serializable]
	public sealed class ProviderSetting : ISerializable,  IProviderSetting,ICloneable
	{
		public ProviderSetting()
		{
		}

		private string providerIdentifier;
		public string ProviderIdentifier
		{
			[DebuggerStepThrough]
			get { return providerIdentifier;}
			set
			{
				// Only a change from one non-null identifier to a different one clears the
				// canLogin field, while a first assignment from null keeps it. Clone copies that
				// field and Equals compares it, but the CanLogin property computes its answer
				// without reading it.
				if (providerIdentifier != null && providerIdentifier != value)
				{
					canLogin = false;
				}
				providerIdentifier = value;
			}
		}

		private string username;
		public string Username
		{
			[DebuggerStepThrough]
			get { return username;}
			set { username = value;}
		}

		private string password;
		public string Password
		{
			[DebuggerStepThrough]
			get { return password;}
			set
			{ 
				// With SavePassword false, assigning "x" stores null. Turning SavePassword off
				// later does not clear a password that is already stored.
				if (savePassword)
				{
					password = value;
				}
				else
				{
					password = null;
				}
			}
		}

		private bool savePassword = true;
		public bool SavePassword
		{
			get { return savePassword; }
			set { savePassword = value; }
		}

		/// <summary>A provider is chosen and there is a server or working directory to log in to.</summary>
		public bool CanLogin
		{
			// With provider "p", server null and working directory "D:\ws" this is true. With both
			// server and working directory empty it is false, whatever the provider.
			get { return !string.IsNullOrEmpty(ProviderIdentifier) && !(string.IsNullOrEmpty(Server) && string.IsNullOrEmpty(WorkingDirectory)); }
		}

		private string server;
		public string Server
		{
			[DebuggerStepThrough]
			get { return server;}
			set	    { server = value;}
		}

		private string workingDirectory;
		public string WorkingDirectory 
		{
			[DebuggerStepThrough]
			get { return workingDirectory; }
			set { workingDirectory = value; }
		}
		private string rootFolder;

		public string RootFolder 
		{
			[DebuggerStepThrough]
			get { return rootFolder; }
			set { rootFolder = value; }
		}

		private string subtypeId ;
		public string SubtypeId
		{
			[DebuggerStepThrough]
			get { return subtypeId; }
			set
			{
				// Switching from one subtype to a different one sets the custom settings to null.
				// Setting the subtype for the first time keeps them.
				if (subtypeId != null && string.Compare(subtypeId, value) != 0)
				{
					customSettings = null;
				}
				subtypeId = value;
			}
		}
		private bool canLogin;

		private System.ICloneable customSettings;

		public System.ICloneable CustomSettings
		{
			[DebuggerStepThrough]
			get { return customSettings; }
			set { customSettings = value; }
		}

		#region ICloneable Members

		/// <summary>
		/// Fields are copied directly, not through the setters, so the password is kept whatever
		/// SavePassword is. The custom settings are replaced by the result of their own Clone.
		/// </summary>
		public ProviderSetting Clone()
		{
			ProviderSetting ret = new ProviderSetting();
			ret.canLogin = canLogin;
			ret.providerIdentifier = providerIdentifier;
			ret.password = password;
			ret.savePassword = savePassword;
			ret.server = server;
			ret.username = username;
			ret.subtypeId = subtypeId;
			ret.workingDirectory = workingDirectory;
			ret.rootFolder = rootFolder;
			if (customSettings != null)
			{
				ret.customSettings = (ICloneable) customSettings.Clone();
			}
			return ret;
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		#endregion

		public override bool Equals(object obj)
		{
			ProviderSetting set = obj as ProviderSetting;
			// The comparison includes subtypeId, so two settings that differ only in subtype
			// compare unequal.
			return  set != null
				&& set.subtypeId == subtypeId
				&& set.canLogin == canLogin				
				&& set.providerIdentifier == providerIdentifier
				&& set.password == password
				&& set.server == server
				&& set.username == username
				&& set.savePassword == savePassword
				&& set.workingDirectory == workingDirectory
				&& set.rootFolder == rootFolder
				&& ((set.customSettings == null && customSettings == null)
				    || (set.customSettings != null && set.customSettings.Equals(customSettings)));
		}

		public override int GetHashCode()
		{
			// Built from the provider and server, which Equals compares, so equal settings land
			// in the same hash bucket.
			int hash = providerIdentifier == null ? 0 : providerIdentifier.GetHashCode();
			if (server != null)
			{
				hash ^= server.GetHashCode();
			}
			return hash;
		}

		/// <summary>
		/// Filling the fields is left to Util.CustomDeserializer, which pairs with
		/// Util.CustomSerializer in GetObjectData.
		/// </summary>
		public ProviderSetting(SerializationInfo sinfo, StreamingContext sc)
		{
			Util.CustomDeserializer(this, sinfo, sc);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Util.CustomSerializer(this, info, context);
		}
	}
}
