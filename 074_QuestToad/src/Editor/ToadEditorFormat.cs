/*
 * Reads and writes the editor's own file format: a length-prefixed UTF-8 script text, a format
 * version and language key, and then, only when there are saved script results or extra entries,
 * an encrypted section holding them. SaveFile always writes version 2, while OpenFile also reads
 * version 1, where the facility path appears once before the encryption header rather than before
 * each result. The EditorForm overloads gather the form's text, script results, messages table and
 * group-execute options into the public calls, and push the loaded values back into the form.
 * Reader and writer must agree on the field order exactly, because every field is read back
 * sequentially with no markers.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Db;
using ActiproSoftware.SyntaxEditor;
using Quest.FastData;
using Quest.Toad.Grouping;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Plugin;
using Quest.Toad.Parser;
using System.Runtime.Serialization.Formatters.Binary;
using Quest.Toad.Notification;
using Quest.Toad.Gui.Dialogs;

namespace Quest.Toad.Editor {
    public static class ToadEditorFormat {

        /// <summary>
        /// Returns only the script text: it reads the leading Int32 byte count and decodes that
        /// many bytes as UTF-8. Everything after the text is ignored, so this works for any format
        /// version.
        /// </summary>
        public static string ReadFile(string file) {
            using(FileStream fileStream = File.OpenRead(file)) {
                using(BinaryReader reader = new BinaryReader(fileStream)) {
                    return Encoding.UTF8.GetString(reader.ReadBytes( reader.ReadInt32()));
                }
            }
        }

        /// <summary>
        /// Reads one facility path string. An empty path means nothing to load and counts as
        /// success. A path the factory cannot resolve shows a message and returns false, and
        /// callers then stop reading the file.
        /// </summary>
        private static bool LoadFacility(BinaryReader reader) {
            String facilityPath = reader.ReadString();
            if( facilityPath.Length > 0) {
                Facility facility = FacilityFactory.GetFacility( facilityPath);
                if( facility == null) {
                    ConfirmationForm.Show( "You do not have support for the type of connection that this file was saved with");
                    return false;
                } else {
                    facility.Load();
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the file in the order SaveFile writes it. The text is always recovered first; a
        /// version above 2, a cancelled password prompt or an unknown facility returns early with
        /// whatever has been read so far. `language` stays null if the version check fails.
        /// extraInfo may be null, in which case extra entries are read past but not kept.
        /// </summary>
        public static void OpenFile( IConnection connection, System.Data.IDbConnection dbConnection, String file, out List<CommandResult> commandResults, out string text, out string language, Dictionary<string, object> extraInfo) {
            commandResults = new List<CommandResult>();
            language = null;

            using(FileStream fileStream = File.OpenRead(file)) {
                using(BinaryReader reader = new BinaryReader(fileStream)) {
                    Int32 textLength = reader.ReadInt32();
                    text = Encoding.UTF8.GetString(reader.ReadBytes(textLength));

                    // The version field follows the text, so an unknown version still leaves
                    // `text` filled in before the early return.
                    Int32 formatVersion = reader.ReadInt32();
                    if( formatVersion > 2) {
                        ConfirmationForm.Show( Global.GetString( typeof( ToadEditorFormat), "Unsupported version, only SQL text recovered"));
                        return;
                    }

                    language = reader.ReadString();
                    // Get the result count. If this is 0 then return
                    Int32 count = reader.ReadInt32();

                    // Only version 2 writes the extra-entry count; version 1 files are treated as
                    // having none.
                    Int32 extras = formatVersion >= 2 ? reader.ReadInt32() : 0;
                    // SaveFile writes no IV, test string or encrypted data when both counts are
                    // zero, so nothing more may be read in that case.
                    if( count > 0 || extras > 0) {

                        if( formatVersion == 1) {
                            if( !LoadFacility( reader)) {
                                return;
                            }
                        }

                        // Open up the encrypted stream
                        // Get the IV used for encryption. If the IV is empty then no encryption was used
                        string iv = reader.ReadString();

                        // Get the encryption test string. This is used to test the validity of password entered
                        // by the user. If it matches the master password there is no need to enter the password.
                        string passwordTest = reader.ReadString();
                        // An empty IV selects the provider from Encryption that needs no password,
                        // which SaveFile writes when there is no master password or it runs in
                        // batch mode.
                        SymmetricAlgorithm encryptor;
                        if( iv.Length == 0) {
                            encryptor = Encryption.ObfuscationCryptoProvider();
                        } else {
                            encryptor = new TripleDESCryptoServiceProvider();
// A file written with this installation's master password and IV matches both stored strings, so
// it is decrypted with the installation's key and IV without prompting.
if (passwordTest == Global.Settings.MasterPassword && iv == Convert.ToBase64String(Global.Settings.EncryptionIV)) {
								Encryption.SetupDesProvider(encryptor, Encryption.t(), Global.Settings.EncryptionIV);
							} else {
                                // Otherwise the user is asked repeatedly until the password checks
                                // out or the prompt is cancelled; a null from the prompt means
                                // cancel.
                                string prompt = Global.GetString(typeof(ToadEditorFormat), "Enter password");
                                string key = null;
                                while( key == null) {
                                    key = LineInputForm.ShowPassword( Global.ApplicationTitle, prompt, null);
                                    if (key == null) {
                                        return; // User Cancelled, don't open.
                                    }
                                    // This may throw a CryptoException, which needs to be swallowed.
                                    try {
									    // The entered password is accepted only when the Base64
									    // text of the SHA-1 hash of its UTF-8 bytes equals the
									    // test string stored in the file.
									    SHA1CryptoServiceProvider hasher = new SHA1CryptoServiceProvider();
									    if (passwordTest != Convert.ToBase64String(hasher.ComputeHash(Encoding.UTF8.GetBytes(key)))) {
										    key = null;
									    }
                                    }
                                    catch( CryptographicException) {
                                        key = null;
                                    }
                                    // Any rejection, whether a mismatch or a
                                    // CryptographicException, resets key to null, which keeps the
                                    // loop running with the retry prompt.
                                    if( key == null) {
                                        prompt = Global.GetString( typeof( ToadEditorFormat), "Invalid password entered. Please try again");
                                    }
                                }
                                // The key the user entered and the IV read from the file set up
                                // the decryptor for this file.
                                Encryption.SetupDesProvider(encryptor, key, Convert.FromBase64String(iv));
                            }
                        }

                        // Setup the encrpytion stream and load the results
                        CryptoStream cryptoStream = new CryptoStream(fileStream, encryptor.CreateDecryptor(), CryptoStreamMode.Read);
                        // Everything from here on is read through the decrypting stream, which
                        // continues from the file position just after the plain header.
                        try {
                            BinaryReader encReader = new BinaryReader(cryptoStream);
                            if( formatVersion >= 2) {
                                // The binder given to the formatter decides which types may be
                                // deserialized from the extra entries.
                                BinaryFormatter formatter = new BinaryFormatter() {Binder = new DatabaseBrowser.ObjectPaletteControl.FilterFileBinder(new LazyTypeBinder())};
                                // Read rows from from script results pane
                                for( int i = 0; i < extras; i++) {
                                    // Each extra entry is a key string followed by an Int32 length
                                    // and that many serialized bytes. The bytes are consumed even
                                    // when extraInfo is null so the following results stay
                                    // aligned.
                                    string key = encReader.ReadString();
                                    byte[] data = encReader.ReadBytes(encReader.ReadInt32());
                                    if( extraInfo != null) {
                                        using(MemoryStream memoryStream = new MemoryStream(data)) {
                                            memoryStream.Seek( 0, SeekOrigin.Begin);
                                            try {
                                                extraInfo[key] = formatter.Deserialize( memoryStream);
                                            }
                                            catch( Exception ex) {
                                                // An entry that fails to deserialize is reported
                                                // through the notification manager and left out of
                                                // extraInfo; reading continues with the next entry.
                                                NotificationManager.PreProcessException( ex);
                                            }
                                        }
                                    }
                                }
                            }

                            try {
                                // Maps the adapter numbers stored by SaveFile to adapters rebuilt
                                // here, so results that shared one adapter when saved share one
                                // again.
                                Dictionary<int, IFastDataAdapter> adapters = new Dictionary<int, IFastDataAdapter>();
                                while( count > 0) {
                                    CommandResult cr = new CommandResult();
                                    if( formatVersion == 2) {
                                        // Version 2 stores a facility path before every result;
                                        // returning here still runs the finally blocks that close
                                        // both streams.
                                        if( !LoadFacility( encReader)) {
                                            return;
                                        }
                                    }
                                    // Empty strings stand in for null on save, so DefaultSchema
                                    // and FileName are turned back into null when empty.
                                    cr.Command = encReader.ReadString();
                                    cr.DefaultSchema = encReader.ReadString();
                                    if( cr.DefaultSchema.Length == 0) {
                                        cr.DefaultSchema = null;
                                    }
                                    cr.Connection = connection;
                                    // Durations and times are restored from the tick counts that
                                    // SaveFile writes.
                                    cr.ExecutionDuration = new TimeSpan( encReader.ReadInt64());
                                    cr.ExecutionTime = new DateTime( encReader.ReadInt64());
                                    cr.FileName = encReader.ReadString();
                                    if( cr.FileName.Length == 0) {
                                        cr.FileName = null;
                                    }
                                    cr.Line = encReader.ReadInt32();
                                    cr.ScriptGuid = new Guid( encReader.ReadString());
                                    string exceptionMessage = encReader.ReadString();
                                    string exceptionInnerMessage = encReader.ReadString();
                                    // Only the messages are stored, so a saved exception comes
                                    // back as a plain Exception, with an inner Exception only when
                                    // an inner message was saved.
                                    if( !string.IsNullOrEmpty( exceptionMessage)) {
                                        Exception inner = null;
                                        if( !string.IsNullOrEmpty( exceptionInnerMessage)) {
                                            inner = new Exception( exceptionInnerMessage);
                                        }
                                        cr.Exception = new Exception( exceptionMessage, inner);
                                    }

                                    // The kind code written by SaveFile: 0 is a table, 1 means the
                                    // result was the exception itself, 2 is a null result, and any
                                    // other value is followed by the result's string form.
                                    switch( encReader.ReadInt32()) {
                                        case 0: {
                                            {
                                                // A non-negative number names an adapter: the first
                                                // result using it rebuilds one from the first parser
                                                // chunk of the command, but only when both
                                                // connections are given. Later results with the same
                                                // number reuse it; -1 leaves Adapter unset.
                                                int adapter = encReader.ReadInt32();
                                                if( adapter >= 0) {
                                                    IFastDataAdapter baseAdapter;
                                                    if( !adapters.TryGetValue( adapter, out baseAdapter)) {
                                                        if (connection != null && dbConnection != null) {
                                                            foreach( IParserChunk chunk in ((Connection) connection).Parser.Chunks( cr.Command)) {
                                                                adapters[adapter] = baseAdapter = ((Connection) connection).AdapterSpecialExecute( dbConnection, chunk.Text, SqlFunction.EvaluateParameters( connection, chunk.Text));
                                                                ((ToadDataAdapter)baseAdapter).DbDataAdapter.SelectCommand.CommandText = string.Empty;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // When no adapter could be rebuilt, TryGetValue
                                                    // leaves baseAdapter null, so Adapter stays null
                                                    // here.
                                                    cr.Adapter = baseAdapter;
                                                }
                                            }
                                            try {
                                                // The table is read from the decrypting stream
                                                // itself, because SaveFile writes it with
                                                // SaveToStream right after the result's header. A
                                                // table that cannot be read becomes a null result.
                                                cr.Result = new FastTable( cryptoStream);
                                            }
                                            catch {
                                                cr.Result = null;
                                            }
                                        }
                                        break;
                                        case 1: // We have an exception which is equal to exception. Read nothing.
                                            cr.Result = cr.Exception;
                                            break;
                                        case 2:
                                            cr.Result = null;
                                            break;
                                        default:
                                            cr.Result = encReader.ReadString();
                                            break;
                                    };
                                    count--;
                                    commandResults.Add(cr);
                                }
                            }
                            finally {
                                try {
                                    // A CryptographicException raised while closing the readers is
                                    // discarded, so it does not replace the results already read
                                    // or an earlier exception.
                                    encReader.Close();
                                }
                                catch( CryptographicException) {
                                }
                            }
                        }
                        finally {
                            try {
                                cryptoStream.Close();
                            }
                            catch( CryptographicException) {
                            }
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads a file into an editor form: sets text, file name, write time and language. It then
		/// adds the results and the saved messages only when the form shows embedded script
		/// results, and always sets the group-execute options.
		/// </summary>
		internal static void OpenFile( String file, EditorForm editorForm) {
			List<CommandResult> results;
			String text;
			String language;
			Dictionary<string, object> extraInfo = new Dictionary<string, object>();

			OpenFile( editorForm.Connection, editorForm.GetActiveDbConnection(), file, out results, out text, out language, extraInfo);
			editorForm.Editor.Document.Text = text;
			editorForm.Editor.Document.Modified = false;
			// Storing the file's write time right after loading lets the control compare it with
			// later changes to the file on disk.
			editorForm.EditorControl.LastWriteTime = File.GetLastWriteTime( file);
			editorForm.FileName = file;
			// An old or unrecognised file leaves language null or empty, and the editor keeps its
			// current language.
			if (!string.IsNullOrEmpty(language)) {
				editorForm.Editor.Document.Language = EditorLanguages.LanguageForKey(language);
			}
			if (editorForm.ShowEmbeddedScriptResults) {
				foreach (CommandResult result in results) {
					// Results that got no rebuilt adapter get one from the form's connection when
					// there is one.
					if (editorForm.Connection != null && result.Adapter == null) {
						result.Adapter = editorForm.Connection.Adapter(result.Command, new object[0]);
					}
					editorForm.ScriptResultControl.AddCommandResult(result);
				}

				// The saved messages rows replace the form's messages only when both tables have
				// the same column count; otherwise the form's messages are left as they are.
				if (extraInfo.ContainsKey("Messages")) {
					FastTable holder = extraInfo["Messages"] as FastTable;
					if (holder != null) {
						FastTable dest = editorForm.ScriptResultControl.MessagesInternalData;
						if (holder.Columns.Count == dest.Columns.Count) {
							dest.Rows.Clear();
							foreach (FastRow row in holder.Rows) {
								dest.AddRowAccepted(row.ItemArray);
							}
						}
					}
				}
			}
			// A file without group-execute options clears any options the form already held.
			if (extraInfo.ContainsKey("GROUPEXECUTE")) {
				editorForm.GroupExecuteSettings = (GroupExecuteOptions) extraInfo["GROUPEXECUTE"];
			} else {
				editorForm.GroupExecuteSettings = null;
			}
		}

		/// <summary>
		/// Saves without an explicit language, so the language key is derived from the connection
		/// and the file path.
		/// </summary>
		public static void SaveFile(String file, String text, IConnection connection, List<CommandResult> results, Dictionary<string, object> extraInfo) {
			SaveFile( file, text, null, connection, results, extraInfo);
		}

		/// <summary>
		/// Writes the plain header (text, version 2, language key, result and extra counts), then
		/// the IV and test strings, then the encrypted extras and results. A null language means
		/// the key comes from the path; extraInfo may be null.
		/// </summary>
		private static void SaveFile(String file, String text, SyntaxLanguage language, IConnection connection, List<CommandResult> results, Dictionary<string, object> extraInfo) {
			using(FileStream fileStream = new FileStream( file, FileMode.Create, FileAccess.Write, FileShare.None)) {
				using(BinaryWriter writer = new BinaryWriter( fileStream)) {

					Byte[] data = Encoding.UTF8.GetBytes( text);
					// The text is written as an Int32 byte count followed by the raw UTF-8 bytes,
					// which is the layout ReadFile and OpenFile expect.
					writer.Write((Int32) data.Length);
					writer.Write( data);

					// We support versions 1 and 2. 2 is the current version

					writer.Write((Int32)2); 
					string languageKey = null;
					if (language == null) {
						languageKey = EditorLanguages.KeyForPath(connection, file);
					} else {
						languageKey = EditorLanguages.KeyForLanguge(language);
					}
					writer.Write(languageKey);
					writer.Write((Int32) results.Count);
					// A null extraInfo is written as a count of zero.
					writer.Write((Int32) (extraInfo != null ? extraInfo.Count : 0));

					// With nothing to store the file ends after the counts, which matches the
					// check in OpenFile that skips the encrypted section.
					if (results.Count == 0 && (extraInfo == null || extraInfo.Count == 0)) {
						return;
					}

					SymmetricAlgorithm encryption;
					// If using a locked main settings, a blank master password will cause null to be passed as the Settings.MasterPassword.
					if( Global.Settings.MasterPassword == null || Global.BatchMode) {
						// Two empty strings make OpenFile choose the provider that needs no
						// password, and they stand for an empty IV and test string.
						writer.Write( string.Empty);
						writer.Write( string.Empty);
						encryption = Encryption.ObfuscationCryptoProvider();
					} else {
						// The IV is stored as Base64 and the master password setting as the test
						// string, which OpenFile compares against its own settings and against
						// hashed user input.
						writer.Write(Convert.ToBase64String(Global.Settings.EncryptionIV));
                        writer.Write(Global.Settings.MasterPassword);
						encryption = new TripleDESCryptoServiceProvider();
						Encryption.SetupDesProvider(encryption, Encryption.t());
					}

					// The plain header must reach the file before the encrypting stream starts
					// writing to the same file stream after it.
					writer.Flush();

					// Numbers each distinct adapter in the order it is first met, so OpenFile can
					// rebuild one adapter per number.
					Dictionary<IFastDataAdapter, int> adapters = new Dictionary<IFastDataAdapter, int>();

					using( CryptoStream cryptoStream = new CryptoStream(fileStream, encryption.CreateEncryptor(), CryptoStreamMode.Write)) {

						// Extras are written first, each as key, Int32 length and formatter bytes,
						// in the order OpenFile reads them before the results.
						if(extraInfo != null && extraInfo.Count > 0) {
							using( MemoryStream binaryStream = new MemoryStream()) {
								using( BinaryWriter binaryWriter = new BinaryWriter(binaryStream)) {
									BinaryFormatter formatter = new BinaryFormatter();
									foreach( KeyValuePair<string, object> kvp in extraInfo) {
										binaryWriter.Write( kvp.Key);
										using(MemoryStream valueStream = new MemoryStream()) {
											formatter.Serialize( valueStream, kvp.Value);
											binaryWriter.Write((Int32) valueStream.Length);
											binaryWriter.Write( valueStream.ToArray(), 0, (Int32) valueStream.Length);
										}
									}
									binaryWriter.Flush();
									// Tested a no seek where the encryption engine ended at the wrong location
									cryptoStream.Write(binaryStream.ToArray(), 0, (Int32) binaryStream.Length);
								}
							}
						}

						// Each result's fixed fields are built in a memory stream and written in
						// one piece, and any table is then streamed after them.
						foreach(CommandResult cr in results) {
							FastTable dt = cr.Result as FastTable;
							using( MemoryStream ms = new MemoryStream()) {
								using( BinaryWriter bw = new BinaryWriter( ms)) {
									// The facility path comes from the adapter's connection
									// scheme; a result without an adapter stores an empty path,
									// which LoadFacility treats as nothing to load.
									if( cr.Adapter != null) {
										TrlScheme dbSchema = ((ToadDataAdapter) cr.Adapter).Connection.Scheme;
										bw.Write( dbSchema.Facility.Path);
									} else {
										bw.Write( string.Empty);
									}
									bw.Write( cr.Command ?? string.Empty);
									bw.Write( cr.DefaultSchema ?? string.Empty);
									bw.Write( (cr.ExecutionDuration).Ticks);
									bw.Write( (cr.ExecutionTime).Ticks);
									bw.Write( cr.FileName ?? string.Empty);
									bw.Write( cr.Line);
									bw.Write( cr.ScriptGuid.ToString());
									if( cr.Exception != null) {
										bw.Write( cr.Exception.Message);
										if( cr.Exception.InnerException != null) {
											bw.Write( cr.Exception.InnerException.Message);
										} else {
											bw.Write( string.Empty);
										}
									} else {
										bw.Write( string.Empty);
										bw.Write( string.Empty);
									}
									// The kind codes here match the switch in OpenFile; only kind
									// 0 is followed by an adapter number and table data.
									if( dt != null) {
										bw.Write(0);
										// Store adapter to get it back
										int adapterKey;
										// For example, results using adapters A, B, A get numbers
										// 0, 1, 0, and a result without an adapter gets -1.
										if( cr.Adapter == null) {
											adapterKey = -1;
										} else if( !adapters.TryGetValue( cr.Adapter, out adapterKey)) {
											adapterKey = adapters.Count;
											adapters[cr.Adapter] = adapterKey;
										}
										bw.Write(adapterKey);
									}
									else if( cr.Result == cr.Exception) {
										bw.Write(1);
									}
									else if( cr.Result == null) {
										bw.Write(2);
									} else {
										// Any other result is saved only as its ToString text and
										// comes back as a string.
										bw.Write(3);
										bw.Write( cr.Result.ToString());
									}
									bw.Flush();
									cryptoStream.Write( ms.ToArray() , 0, (Int32) ms.Length);
								}
							}
							// The table follows its header bytes directly in the encrypted stream,
							// where OpenFile's FastTable constructor reads it.
							if( dt != null) {
								dt.SaveToStream( cryptoStream);
							}
						}
					}
				}
			}						
		}

		/// <summary>
		/// Saves an editor form's text and language, plus its results and messages when includeData
		/// is set, then records the new write time and marks the form unmodified.
		/// </summary>
		internal static void SaveFile(String file, EditorForm editorForm, bool includeData) {
			String text = editorForm.EditorText;
			List<CommandResult> results;
            Dictionary<string, object> extraInfo = new Dictionary<string, object>();
            GroupExecuteOptions groupOptions = editorForm.GroupExecuteSettings;
            if( groupOptions != null) {
                extraInfo["GROUPEXECUTE"] = groupOptions;
            }
            // Results and messages are left out when there is no result control, when data is not
            // requested, or when group-execute options are set.
            if ((editorForm.ScriptResultControl == null) || !includeData || groupOptions != null) {
				results = new List<CommandResult>();
			} else {
				results = editorForm.ScriptResultControl.GetCommandResults();
				// The messages table is copied so the form's own data is not changed by the edits
				// below.
				FastTable messages = editorForm.ScriptResultControl.MessagesInternalData.Copy();
				int colCount = messages.Columns.Count;
				foreach (FastRow row in messages.Rows) {
					// The last two columns of each copied row are cleared and accepted, and those
					// columns are retyped to string before the table is serialized.
					row[colCount - 1] = row[colCount - 2] = null;
					row.AcceptChanges();
				}
				messages.Columns[colCount - 2].DataType = messages.Columns[colCount - 1].DataType = typeof (string);
				extraInfo["Messages"] = messages;
			}
			
			// The form's current language is passed so the saved key follows the editor rather
			// than the file path.
			SaveFile(file, text, editorForm.Editor.Document.Language, editorForm.Connection, results, extraInfo);
			editorForm.EditorControl.LastWriteTime = File.GetLastWriteTime( file);
			// The form is marked unmodified only after the write succeeds; an exception from
			// SaveFile leaves it modified.
			editorForm.IsModified = false;
			editorForm.FileName = file;
		}
	}
}
