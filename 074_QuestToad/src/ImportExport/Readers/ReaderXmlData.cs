/*
 * Imports a flat XML document into a DataTable or FastTable. The element after the root is taken
 * as the row element, and the other elements read inside the root become field values. Both
 * ReadFileImplementation overloads size the progress modulus from the file length and then call
 * the matching LoadXmlDataFile. LoadPreviewTable walks the file the same way but also builds
 * columns from element names and stops after a row limit. Each pass opens its own StreamReader on
 * fileInfo with the inherited encoding, keeps it in sReader and closes its reader in a finally
 * block.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;
using Quest.FastData;

namespace Quest.Toad.ImportExport.Readers
{
	public sealed class ReaderXmlData : ReaderBase
	{
		private long modulus = 1;
		private bool rawXMLRead = false;
		private bool addHeaderColumns = true;

		private int rowCount;
		private System.Xml.XmlReader xmlReader;

		#region Constructor

		public ReaderXmlData (Hashtable columnMaps, FileInfo fInfo, Quest.Toad.Db.Connection connection) : base (columnMaps, fInfo, connection)
		{
		}

		#endregion

		#region Private Methods

		protected override void ReadFileImplementation (DataTable targetTable)
		{
			// Integer division gives one hundredth of the file length, and Math.Max keeps it at
			// least 1: 5,000 bytes gives 50, and 80 bytes gives 1 instead of 0.
			this.modulus = Math.Max (this.fileInfo.Length / 100, 1);
			
			this.totalSteps = 200;	// one half for reading and one half for writing
			this.finishedSteps = 0;

			LoadXmlDataFile (targetTable);
		}

		protected override void ReadFileImplementation (FastTable targetTable)
		{
			this.modulus = Math.Max(this.fileInfo.Length / 100, 1);
			this.LoadXmlDataFile(targetTable);
		}

		private void LoadXmlDataFile (DataTable targetTable)
		{
			if (this.rawXMLRead)
			{
				this.sReader = new StreamReader (fileInfo.FullName, this.encoding);
				addHeaderColumns = false;

				try
				{
					if (addHeaderColumns)
						this.rowCount++;
				}
				finally
				{
					this.sReader.Close ();
				}

				return;
			}
			
			this.addHeaderColumns = false;

			XmlReaderSettings readerSettings = new XmlReaderSettings ();
			// CloseInput makes closing xmlReader close the wrapped StreamReader too, so the
			// finally block needs only one Close.
			readerSettings.CloseInput = true;
			readerSettings.ConformanceLevel = ConformanceLevel.Auto;
			// Skipping whitespace nodes means each Read below lands on the next element, end tag
			// or text rather than on indentation.
			readerSettings.IgnoreWhitespace = true;

			this.xmlReader = XmlReader.Create (this.sReader = new StreamReader (fileInfo.FullName, this.encoding), readerSettings);

			try
			{
				if (xmlReader.Read ())
				{
					// The first node is either the XML declaration or the root element; after a
					// declaration, one more Read moves onto the root so rootName holds its name.
					string rootName = xmlReader.Name;
					
					if (xmlReader.NodeType == XmlNodeType.XmlDeclaration && xmlReader.Read ())
						rootName = xmlReader.Name;
					
					if (xmlReader.Read ())
					{
						ArrayList rowData = new ArrayList ();

						string dataRootName = xmlReader.Name;

						int nameCounter = 0;
						while (xmlReader.Read ())
						{
							string localName = xmlReader.Name;
							// Meeting the root's name again, its end tag, ends the walk.
							if (localName == rootName)
								break;

							if (localName == dataRootName)
							{
								addHeaderColumns = false;

								this.AddRow (targetTable, rowData);
								
								rowData.Clear ();
								xmlReader.Read ();
							}
							else
							{
								// A node with no name, such as a text node, gets a generated name,
								// Field_0, Field_1 and so on.
								if (string.IsNullOrEmpty(localName))
									localName = string.Format ("Field_{0}", nameCounter++);
								
								if (addHeaderColumns)
									targetTable.Columns.Add (localName);

								rowData.Add (xmlReader.ReadString ());
							}
						}
					}
				}
			}
			finally
			{
				this.xmlReader.Close ();
			}
		}

		private void LoadXmlDataFile (FastTable targetTable)
		{
			if (this.rawXMLRead)
			{
				this.sReader = new StreamReader(fileInfo.FullName, this.encoding);
				addHeaderColumns = false;

				try
				{
					if (rowCount > 0)
						addHeaderColumns = !addHeaderColumns;
				}
				finally
				{
					this.sReader.Close();
				}

				return;
			}

			this.addHeaderColumns = false;

			XmlReaderSettings readerSettings = new XmlReaderSettings();
			readerSettings.CloseInput = true;
			readerSettings.ConformanceLevel = ConformanceLevel.Auto;
			readerSettings.IgnoreWhitespace = true;

			this.xmlReader = XmlReader.Create(this.sReader = new StreamReader(fileInfo.FullName, this.encoding), readerSettings);

			try
			{
				if (xmlReader.Read())
				{
					string rootName = xmlReader.Name;

					if (xmlReader.NodeType == XmlNodeType.XmlDeclaration && xmlReader.Read())
						rootName = xmlReader.Name;

					if (xmlReader.Read())
					{
						ArrayList rowData = new ArrayList();
						string dataRootName = xmlReader.Name;
						int nameCounter = 0;

						while (xmlReader.Read())
						{
							string localName = xmlReader.Name;
							if (localName == rootName)
								break;

							if (localName == dataRootName && xmlReader.NodeType == XmlNodeType.EndElement)
							{
								addHeaderColumns = false;

								this.AddRow(targetTable, rowData);

								rowData.Clear();
								// After a row's end tag the next node is the next row's start tag;
								// this Read skips it so the loop resumes on that row's first
								// field.
								xmlReader.Read();
							}
							else
							{
								if (string.IsNullOrEmpty(localName))
									localName = string.Format("Field_{0}", nameCounter++);

								if (addHeaderColumns)
									targetTable.Columns.Add(localName);

								rowData.Add(xmlReader.ReadString());
							}
						}
					}
				}
			}
			finally
			{
				this.xmlReader.Close();
			}
		}

		protected override void LoadPreviewTable (int minRows, object previewObjectTable)
		{
			//it uses for select data table
			FastTable previewFastTable = previewObjectTable as FastTable;
			// Whichever cast succeeds receives the columns and rows; if neither does, the file is
			// still walked but nothing is stored.
			DataTable previewDataTable = previewObjectTable as DataTable;

			if (this.rawXMLRead)
			{
				this.sReader = new StreamReader (fileInfo.FullName, this.encoding);
				addHeaderColumns = true;

				try
				{
				}
				finally
				{
					this.sReader.Close ();
				}

				return;
			}

			this.addHeaderColumns = true;
			
			XmlReaderSettings saS = new XmlReaderSettings ();
			saS.CloseInput = true;
			saS.ConformanceLevel = ConformanceLevel.Auto;
			saS.IgnoreWhitespace = true;

			this.xmlReader = XmlReader.Create (this.sReader = new StreamReader (fileInfo.FullName, this.encoding), saS);

			try
			{
				if (xmlReader.Read ())
				{
					ArrayList rowData = new ArrayList ();
					string rootName = xmlReader.Name;
					if (xmlReader.NodeType == XmlNodeType.XmlDeclaration && xmlReader.Read ())
						rootName = xmlReader.Name;

					if (xmlReader.Read ())
					{
						int nameCounter = 0;
						// DecodeName turns escapes such as _x0020_ back into a space before names
						// are compared or used as column names.
						string dataRootName = XmlConvert.DecodeName (xmlReader.Name);
						while (xmlReader.Read ())
						{
							string localName = XmlConvert.DecodeName (xmlReader.Name);
							if (localName == rootName)
								break;

							if (localName == dataRootName && xmlReader.NodeType == XmlNodeType.EndElement)
							{
								addHeaderColumns = false;

								if (previewFastTable != null)
									this.AddRow (previewFastTable, rowData);
								else if (previewDataTable != null)
									this.AddRow(previewDataTable, rowData);

								// nameCounter counts rows here and is also raised by generated
								// Field_ names; with minRows 10 and no generated names, the loop
								// stops after adding the 12th row.
								if (nameCounter++ > minRows)
									break;

								rowData.Clear ();
								xmlReader.Read ();
							}
							else
							{
								if (string.IsNullOrEmpty(localName))
									localName = string.Format ("Field_{0}", nameCounter++);

								// addHeaderColumns starts true and turns false at the first row
								// end, so columns come only from the first row, and the Contains
								// checks drop repeated names.
								if (addHeaderColumns)
								{
									if (previewFastTable != null && !previewFastTable.Columns.Contains (localName))
										previewFastTable.Columns.Add(localName);
									else if (previewDataTable != null && !previewDataTable.Columns.Contains(localName))
										previewDataTable.Columns.Add(localName);
								}

								rowData.Add (xmlReader.ReadString ());
							}
						}
					}
				}
			}
			finally
			{
				this.xmlReader.Close ();
			}
		}

		#endregion
	}
}
