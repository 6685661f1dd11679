/*
 * Wraps one XML token element as its inner text plus an optional Type attribute, and compares two
 * tokens by text ignoring case and by type exactly.
 */
using System;
using System.Xml;

namespace Quest.Toad.CodeInsight
{
	public class TokenInsight : IEquatable<TokenInsight> {
		public readonly string Text;
		public readonly string Type;

		internal TokenInsight(XmlElement elem) {
			this.Text = elem.InnerText;
			// Type stays null when the attribute is absent, so two untyped tokens with the same
			// text compare equal.
			if (elem.HasAttribute("Type")) this.Type = elem.GetAttribute("Type");
		}

		public bool Equals(TokenInsight other) {
			if (this.Text.Equals(other.Text, StringComparison.OrdinalIgnoreCase)
			&& this.Type == other.Type) {
				return true;
			}
			else  {
				return false;
			}
		}
	}
}
