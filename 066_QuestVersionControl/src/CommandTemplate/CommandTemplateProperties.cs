namespace Quest.VersionControl.CommandTemplate
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Xml;
	using Quest.VersionControl.Common;

	/// <summary>
	///	Defines the data structure needed to create a <xref href="System.Diagnostics.Process"/> based on a
	///	command template.
	/// </summary>
	[Serializable]
	public sealed class CommandTemplateProperties : ICloneable, ISerializable
	{
		///	<summary>
		/// Defines the path to the <see cref="CommandTemplateDefinition"/>.
		/// </summary>
		private string definitionPath;

		/// <summary>
		/// Not serialized; the definition is reloaded from the definition path on first access
		/// after deserialization.
		/// </summary>
		[NonSerialized]
		private CommandTemplateDefinition definition;

		///	<summary>
		/// Defines a collection of parameters and values used by the command template during execution.
		/// </summary>
		private Hashtable parameters;

		/// <summary>
		/// Gets or sets the path to the command template file containing the definition.
		/// </summary>
		public string DefinitionPath
		{
			// A relative stored path is resolved against the application directory, so callers
			// always receive a full path.
			get
			{
				if (Path.IsPathRooted(definitionPath))
				{
					return definitionPath;
				}
				else
				{
					return Path.Combine(Util.ApplicationDirectory, definitionPath);
				}
			}
			set
			{
				// Paths under the application directory are stored relative to it, e.g.
				// "<appdir>\\Templates\\a.xml" becomes "Templates\\a.xml", so settings survive
				// moving the installation.
				if (value.StartsWith(Util.ApplicationDirectory + Path.DirectorySeparatorChar))
				{
					this.definitionPath = value.Substring(Util.ApplicationDirectory.Length + 1);
				}
				else
				{
					this.definitionPath = value;
				}
				// Drops the cached definition so the next read loads the file at the new path.
				this.definition = null;
			}
		}

		public CommandTemplateDefinition Definition
		{
			get
			{
				// Loads and parses the XML file lazily, once per path; a missing or malformed file
				// throws here, not when the path is set.
				if (this.definition == null)
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(this.DefinitionPath);
					this.definition = new CommandTemplateDefinition(doc.DocumentElement);
				}
				return this.definition;
			}
		}

		/// <summary>
		/// Gets or sets the parameters and values used for replacement existing in the definition.
		/// </summary>
		public Hashtable Parameters
		{
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		#region ICloneable Members

		/// <summary>
		/// The parameter table is cloned shallowly while the parsed definition is shared with the
		/// original.
		/// </summary>
		object ICloneable.Clone()
		{
			return new CommandTemplateProperties
				{
					definitionPath = this.definitionPath,
					definition = this.definition,
					Parameters = (Hashtable)this.parameters.Clone()
				};
		}

		#endregion

		public override bool Equals(object obj)
		{
			CommandTemplateProperties other = obj as CommandTemplateProperties;
			if (other == null)
			{
				return false;
			}
			// Compares the stored form of the path, so a relative and an equivalent rooted path
			// count as different.
			if (this.definitionPath != other.definitionPath)
			{
				return false;
			}

			if (this.parameters.Count != other.parameters.Count)
			{
				return false;
			}
			foreach (string key in this.parameters.Keys)
			{
				if (!other.parameters.ContainsKey(key))
				{
					return false;
				}
				// Parameter values are cast to string, so a non-string value throws
				// InvalidCastException here.
				string otherKeyValue = (string)other.parameters[key];
				string thisKeyValue = (string)this.parameters[key];

				if (thisKeyValue == null && otherKeyValue != null)
				{
					return false;
				}
				if (thisKeyValue != otherKeyValue)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns a hash built from the stored path and the parameter count, so instances that are
		/// Equal land in the same hash bucket.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = this.definitionPath == null ? 0 : this.definitionPath.GetHashCode();
			if (this.parameters != null)
			{
				hash ^= this.parameters.Count;
			}
			return hash;
		}

		#region Additional Constructors

		public CommandTemplateProperties()
		{
		}

		public CommandTemplateProperties(SerializationInfo info, StreamingContext context)
		{
			Util.CustomDeserializer(this, info, context);
		}

		#endregion Additional Constructors

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			//	Serialize this object and its properties.
			Util.CustomSerializer(this, info, context);
		}

		#endregion
	}
}
