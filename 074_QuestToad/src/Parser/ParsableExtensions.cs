/*
 * Parses the XML strings returned by parser pieces and parser messages into XDocument trees, so
 * callers can query parse info and expected tokens with LINQ to XML.
 */
using System;
using Quest.QP5;
using System.Xml.Linq;

namespace Quest.Toad.Parser
{
    public static class ParsableExtensions
    {
        public static XDocument XParseInfo(this IParsable piece, ParseInfoFlag flags)
        {
            return XDocument.Parse(piece.ParseInfoAsString(flags));
        }

        public static XDocument XExpectedTokens(this IParserMessage message)
        {
            return XDocument.Parse(message.ExpectedTokensXmlAsString());
        }
    }
}
