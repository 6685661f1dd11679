using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using Microsoft.Win32.SafeHandles;
using Quest.QP5;


namespace Quest.Toad.Parser
{
    /// <summary>
    /// An IParser that doesn't chunk input. Useful for parsing full text queries
    /// (where there is no traditional strong definition of a "chunk").
    /// </summary>
    public class UnchunkedParserShell : IParser
    {
        private class UnchunkedChunk : IParserChunk
        {
            private readonly string text;
            private readonly ChunkList chunks;

            public UnchunkedChunk(Shell shell, string text)
            {
                this.text = text;
                // The inner chunks are built once here and kept until Dispose; ParseInfo,
                // ChunkType and ChunkSubtype all reuse them.
                chunks = shell.Chunks(text);
            }

            /// <summary>
            /// Copies every TOKEN node from all inner chunks, in order, under a single
            /// PARSEINFO/CHUNK element. The nodes are imported because they belong to other
            /// documents.
            /// </summary>
            public XmlDocument ParseInfo(ParseInfoFlag info)
            {
                XmlDocument document = new XmlDocument();
                XmlElement parseInfoElem = document.CreateElement("PARSEINFO");
                XmlElement chunkElem = document.CreateElement("CHUNK");
                // Because '//TOKEN' searches from the root of each inner chunk's document, tokens
                // at any depth are collected; with two inner chunks holding 3 and 2 tokens, CHUNK
                // ends up with 5 TOKEN children in that order, and every other element of the
                // inner documents is dropped.
                foreach (Chunk chunk in chunks)
                {
                    XmlNode chunkInfo = chunk.ParseInfo(info);
                    foreach (XmlElement tokenNode in chunkInfo.SelectNodes("//TOKEN"))
                    {
                        chunkElem.AppendChild(document.ImportNode(tokenNode, true));
                    }
                }
                document.AppendChild(parseInfoElem);
                parseInfoElem.AppendChild(chunkElem);
                return document;
            }

            public string ParseInfoAsString(ParseInfoFlag info)
            {
                return ParseInfo(info).OuterXml;
            }

            public bool WriteParseInfoIntoHandle(ParseInfoFlag flags, SafeFileHandle file_handle)
            {
                // The stream is opened over the caller's handle for writing only; the method
                // returns true whenever no exception is thrown.
                using (FileStream fs = new FileStream(file_handle, FileAccess.Write))
                {
                    using (XmlWriter writer = new XmlTextWriter(fs, Encoding.UTF8))
                    {
                        XmlDocument doc = ParseInfo(flags);
                        doc.WriteContentTo(writer);
                    }
                }
                return true;
            }

            public int Size
            {
                // Size counts the whole text, which matches Offset 0 since the chunk spans all of
                // it.
                get { return text.Length; }
            }

            public int Offset
            {
                get { return 0; }
            }

            public int Column
            {
                get { return 1; }
            }
            
            public int Line
            {
                get { return 1; }
            }
            
            public ChunkTypes ChunkSubtype
            {
                get
                {
                    // Only the first inner chunk is read: the loop returns on its first pass, and
                    // an empty list falls through to Unknown.
                    foreach (Chunk chunk in chunks)
                    {
                        return chunk.ChunkSubtype;
                    }
                    return ChunkTypes.Unknown;
                }
            }
            
            public ChunkTypes ChunkType
            {
                get
                {
                    foreach (Chunk chunk in chunks)
                    {
                        return chunk.ChunkType;
                    }
                    return ChunkTypes.Unknown;
                }
            }

            public string Name
            {
                get { return String.Empty; }
            }
            
            public string Text
            {
                get { return text; }
            }
            
            #region IDisposable Members

            public void Dispose()
            {
                chunks.Dispose();
            }
            
            #endregion

            #region IParsable Members

            /// <summary>
            /// This chunk exposes no pieces, cannot be parsed and has no messages; Parse does
            /// nothing and returns false.
            /// </summary>
            public int PieceCount
            {
                get { return 0;}
            }
            
            public IEnumerable<IParsable> Pieces
            {
                get { return new IParsable[0]; }
            }
            
            public bool CanBeParsed
            {
                get { return false; }
            }
            
            public bool Parse()
            {
                return false;
            }
            
            public IEnumerable<IParserMessage> Messages
            {
                get { return new IParserMessage[0]; }
            }
            
            public int MessageCount
            {
                get { return 0; }
            }
            
            public bool HasErrorMessages
            {
                get { return false; }
            }
            
            public string Terminator
            {
                get { return ""; }
            }

            public string FormattedText()
            {
                return text;
            }

            #endregion
        }

        private readonly Shell shell;

        public UnchunkedParserShell(Shell shell)
        {
            this.shell = shell;
        }

        #region IParser Members

        /// <summary>
        /// A new UnchunkedChunk, and with it a new inner ChunkList, is created on every call, so
        /// each result must be disposed separately.
        /// </summary>
        public IEnumerable<IParserChunk> Chunks(string text)
        {
            return new IParserChunk[] { new UnchunkedChunk(shell, text) };
        }

        public string Language
        {
            get { return shell.Language.ToString(); }
        }

        #endregion
    }
}
