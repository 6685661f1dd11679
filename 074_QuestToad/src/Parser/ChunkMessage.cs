/*
 * Adapts a Message from the QP5 library to the IParserMessage interface by wrapping one instance
 * and passing every property and both XML methods straight through to it. Nothing is copied or
 * cached: each member reads the wrapped message on every call, so callers see exactly what that
 * Message reports, including its start and end positions and its expected-token data.
 */
using System;
using System.Xml;
using Quest.QP5;

namespace Quest.Toad.Parser 
{
    public class ChunkMessage : IParserMessage
    {
        /// <summary>
        /// Set once in the constructor and never reassigned; every member of this class reads
        /// through it.
        /// </summary>
        private readonly Message message;
        
        public ChunkMessage(Message message) 
        {
            this.message = message;
        }

        public string Text
        {
            get { return message.Text; }
        }

        public string TextOneLine
        {
            get { return message.TextOneLine; }
        }

        public Severity Severity
        {
            get { return message.Severity; }
        }

        public MessageType Type
        {
            get { return message.Type; }
        }

        public int Line
        {
            get { return message.Line; }
        }

        public int Column
        {
            get { return message.Column; }
        }

        public int Offset
        {
            get { return message.Offset; }
        }

        public int EndingLine
        {
            get { return message.EndingLine; }
        }

        public int EndingColumn
        {
            get { return message.EndingColumn; }
        }

        public int EndingOffset
        {
            get { return message.EndingOffset; }
        }

        public string Token
        {
            get { return message.Token; }
        }

        public string ExpectedTokens
        {
            get { return message.ExpectedTokens; }
        }

        public XmlDocument ExpectedTokensXml() 
        {
            return message.ExpectedTokensXml();
        }

        public string ExpectedTokensXmlAsString() 
        {
            return message.ExpectedTokensXmlAsString();
        }
    }
}
