/*
 * Builds an IntelliPrompt member list entry that shortens object names longer than 50 characters.
 * The full name moves into the description, so it stays visible.
 */
namespace Quest.Toad.Editor
{
	using System;
	using ActiproSoftware.SyntaxEditor;
	using Quest.Toad.Util;

    public sealed class SqlObjectNameMemberListItem : IntelliPromptMemberListItem
    {
        private const int trunkateLength = 50;
        
        /// <summary>
        /// For a 60-character name, the list shows the first 50 characters plus "...". The
        /// description then becomes the full name, followed by a line break and the original
        /// description if one exists.
        /// </summary>
        public SqlObjectNameMemberListItem( string text, int imageIndex, string description, string autoCompletePreText, string autoCompletePostText, object tag ) :
            base( text.Length > trunkateLength ? Global.GetString(typeof(SqlObjectNameMemberListItem), "{0}...", text.Substring(0, trunkateLength)) : text,
            imageIndex,
            text.Length > trunkateLength
                ? ( String.IsNullOrEmpty(description) ? text : Global.GetString(typeof(SqlObjectNameMemberListItem), "{0}\r\n{1}", text, description) )
                : description,
            autoCompletePreText,
            autoCompletePostText,
            tag )
        {
        }
    }
}
