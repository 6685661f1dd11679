/*
 * Carries a link identifier inside an event argument, and gives read access to two non-public
 * properties of the DevExpress StringInfo type. The extension methods use PropertyInfo objects
 * that are looked up once in a static constructor and reused on every call, so each call is a
 * single reflective read.
 */
using System;
using DevExpress.Utils;
using DevExpress.Utils.Text;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Quest.Toad.Controls
{
    public class TextLinkEventArgs
        : EventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string m_linkId;

        /// <summary>
        /// The id is stored as given; null is not rejected.
        /// </summary>
        public TextLinkEventArgs(string linkId)
        {
            m_linkId = linkId;
        }

        public string LinkId
        {
            [DebuggerStepThrough]
            get { return m_linkId; }
        }
    }

    internal static class StringInfoExtensions
    {
        private static readonly PropertyInfo ms_blocksInfo;
        private static readonly PropertyInfo ms_blocksBoundsInfo;

        /// <summary>
        /// Both lookups run once, before the first extension call, and the names must match
        /// non-public instance properties declared on StringInfo.
        /// </summary>
        static StringInfoExtensions()
        {
            ms_blocksInfo = typeof( StringInfo ).GetProperty( "Blocks", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty );
            ms_blocksBoundsInfo = typeof( StringInfo ).GetProperty( "BlocksBounds", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty );
        }

        public static List<DevExpress.Utils.Text.Internal.StringBlock> Blocks( this StringInfo info )
        {
            return (List<DevExpress.Utils.Text.Internal.StringBlock>)ms_blocksInfo.GetValue( info, null );
        }

        public static List<Rectangle> BlocksBounds( this StringInfo info )
        {
            return (List<Rectangle>)ms_blocksBoundsInfo.GetValue( info, null );
        }
    }
}
