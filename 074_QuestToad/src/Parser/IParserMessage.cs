/*
 * A parser message: its text, severity and type, its start and end positions as line, column and
 * offset, the token, and the expected tokens as text or XML.
 */
using System;

namespace Quest.Toad.Parser
{
	public interface IParserMessage
	{
		string Text {get;}
		string TextOneLine {get;}
		Quest.QP5.Severity Severity {get;}
		Quest.QP5.MessageType Type {get;}
		int Line {get;}
		int Column {get;}
		int Offset {get;}
		int EndingLine {get;}
		int EndingColumn {get;}
		int EndingOffset {get;}
		string Token {get;}
		string ExpectedTokens {get;}
		System.Xml.XmlDocument ExpectedTokensXml();
		string ExpectedTokensXmlAsString();
	}
}
