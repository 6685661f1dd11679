/*
 * Routes context help requests to listeners. A singleton builds a table mapping topic GUIDs to
 * HelpItem entries; ShowHelp looks up a GUID and raises OnHelp with an args object carrying the
 * item and a modal flag, and subscribers decide how to show it. Three mutually recursive lookups
 * find which control in a form supplies the GUID, preferring the focused-control chain and falling
 * back to the first visible child that has one.
 */
using System;
using Quest.Compare.General.Sys;

using System.Windows.Forms;
using System.Collections;

using DevExpress.XtraGrid;

namespace Quest.Compare.General.UI.Help
{
    //EventArgs for Help
	public class HelpSystemEventArgs
	{
		#region Safe Propeties

		private HelpItem m_Item;

		public HelpItem Item
		{
			get
			{
				return m_Item;
			}
			set
			{
				if ( m_Item != value )
				{
					m_Item = value;
				}
			}
		}

		#endregion


		#region Safe Properties
		private bool m_IsModal;

		public bool IsModal
		{
			get
			{
				return this.m_IsModal;
			}
			set 
			{
				if ( m_IsModal != value )
				{
					m_IsModal = value;
				}
			}
		}

		#endregion


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="hitem">Help Item</param>
		public HelpSystemEventArgs( HelpItem hitem )
		{
			Item = hitem;
		}
		
		

		}// Event Args Class

	 /// <summary>
	 ///	Help System
	 /// </summary>
 
	public class HelpSystem
	{
        /// <summary>
        /// Message suffix read from resources once, at type initialisation; ShowHelp appends it to
        /// an unknown GUID.
        /// </summary>
        public static readonly string CommonData_HelpSystem_UnregisteredGUID = Resources.GetResString("CommonUI_HelpSystem_UnregisteredGUID");
 
		#region Safe Properties

		/// <summary>
		/// Keys are GUID strings exactly as written in FillTopics, and string keys compare
		/// case-sensitively, so lookups must match that letter case.
		/// </summary>
		private Hashtable m_topics;

		protected Hashtable Topics
		{
			get
			{
				return this.m_topics;
			}
		}
     
		#endregion


        #region Singleton Definition
		// Safe singleton
		protected static HelpSystem m_Instance;

		/// <summary>
		/// FillTopics is virtual and is called here, so an override in a derived class runs before
		/// that class's own constructor body.
		/// </summary>
		protected HelpSystem()
		{
			FillTopics();
		}

		public static HelpSystem Instance
		{
			get
			{
				if ( m_Instance == null )
				{
					m_Instance = new HelpSystem();
				}
				return m_Instance;
			}
		}
		#endregion

		/// <summary>
		/// Filling out the hash with*keys* GUIDs and *values* File Names and HTML Links
		/// </summary>
		protected virtual void FillTopics()
		{
		// Hashtable.Add throws on a duplicate key, so each GUID may appear only once. Every entry
		// here shares the same first two arguments and differs only in the third.
		m_topics = new Hashtable();

		m_topics.Add("BCC1DB5C-0BC0-42d9-9D7B-00554442F60F", new HelpItem("About.htm","TOAD.chm", "Additional page"));
		m_topics.Add("E5303930-6F6E-4d11-93FC-71DFECEEE8BE", new HelpItem("About.htm","TOAD.chm", "Different page"));
		m_topics.Add("16701094-2955-4385-B95A-963F815FF0FE", new HelpItem("About.htm","TOAD.chm", "Identical page"));
		m_topics.Add("59F287AA-9854-48ee-A34D-32FF735917D8", new HelpItem("About.htm","TOAD.chm", "Main page"));
		m_topics.Add("4D9005EA-D3CC-4d1f-BCE1-FD524AEC5F47", new HelpItem("About.htm","TOAD.chm", "Missing page"));
		m_topics.Add("6A711BA3-ECEC-4ded-BC8F-D3CE9EC448B1", new HelpItem("About.htm","TOAD.chm", "Sync1 page"));
		m_topics.Add("6690B147-A63C-473b-9F89-2467FF67156F", new HelpItem("About.htm","TOAD.chm", "Sync2 page"));
		m_topics.Add("A6BD0310-E578-4dec-8683-3413C419F1B9", new HelpItem("About.htm","TOAD.chm", "Comparision page"));
		m_topics.Add("288BDDE3-BD75-491c-8B23-81345185D6F9", new HelpItem("About.htm","TOAD.chm", "General page"));
		m_topics.Add("04758257-76B1-4833-A5A5-5C5D3A1F89C3", new HelpItem("About.htm","TOAD.chm", "Synch page"));
		m_topics.Add("CEA527E4-1E09-48ca-971D-8F5951BFADCD", new HelpItem("About.htm","TOAD.chm", "Synch direction page"));
		m_topics.Add("8F3194B9-0F31-4763-9D15-31C2FB2B0DDE", new HelpItem("About.htm","TOAD.chm", "Synch finish page"));
		m_topics.Add("9911DC96-B5F7-4a1c-BE6F-A7C5F435DCAC", new HelpItem("About.htm","TOAD.chm", "Synch generation completed page"));
		m_topics.Add("DBE742AE-327A-44bc-B51B-D2B58401C2F3", new HelpItem("About.htm","TOAD.chm", "Synch generation script page"));
		m_topics.Add("82330321-C626-4db6-8D79-5AB63E20036C", new HelpItem("About.htm","TOAD.chm", "Synch script execution page"));
		m_topics.Add("DCD8FF3A-F9C6-466b-ACE6-EB06759FAAAC", new HelpItem("About.htm","TOAD.chm", "Synch welcome page"));
		m_topics.Add("B0657B83-46F8-49c2-AAD3-4E687943D713", new HelpItem("About.htm","TOAD.chm", "DataCompareMain"));
		m_topics.Add("6308677A-891B-4711-87DD-6903010C7C37", new HelpItem("About.htm","TOAD.chm", "Choose Record Types"));
		m_topics.Add("A711E37F-1BAF-47eb-BE14-9B21A2CC8363", new HelpItem("About.htm","TOAD.chm", "Choose Tables"));
		m_topics.Add("BE5A38ED-E527-499e-ACEC-56DA23756BCD", new HelpItem("About.htm","TOAD.chm", "Complete"));
		m_topics.Add("2408F440-26BF-41ce-BD01-F05C60FDA8EC", new HelpItem("About.htm","TOAD.chm", "Extract Schema"));
		m_topics.Add("1958ADBE-B155-43a9-B5B2-34DC710858A6", new HelpItem("About.htm","TOAD.chm", "Fill Results"));
		m_topics.Add("5E49BBEE-733B-48be-8EA1-78276359CCC5", new HelpItem("About.htm","TOAD.chm", "Register DB"));
		m_topics.Add("34544439-B76C-4d8e-89EA-A13ECAB19A50", new HelpItem("About.htm","TOAD.chm", "Welcome"));
		}


		#region HelpSystemEvents

			private				HelpEventHandler			m_HelpHandler;

			public event HelpEventHandler OnHelp
			{
				add
				{
					// Locking on this instance serialises concurrent add and remove of handlers.
					lock(this)
					{
						m_HelpHandler += value;
					}
				}
				remove
				{
					lock(this)
					{
						m_HelpHandler -= value;
					}
				}
			}

			private void DoRaiseHelp( HelpItem	help, bool isModal )
			{
				// With no subscribers the request is dropped silently and no args object is built.
				if ( m_HelpHandler != null )
				{
					HelpSystemEventArgs e = new HelpSystemEventArgs( help );
					e.IsModal = isModal;
					m_HelpHandler(this, e);
				}
			}

#endregion HelpSystemEvents END

		public string GetHTMLLinkbyGUID( string guid )
		{
			// A null or unregistered GUID yields an empty string, not an exception.
			if (guid != null && m_topics.Contains(guid))
				return ((HelpItem)m_topics[guid]).HTMLLink;
			else
				return string.Empty;
		}

		public string GetFileNameByGUID( string guid )
		{
			if (guid != null && m_topics.Contains(guid))
				return ((HelpItem)m_topics[guid]).FileName;
			else
				return string.Empty;
		}
		
		public void ShowHelp( string guid, bool isModal)
		{
			// Unlike the two lookups above, a null or unknown GUID throws here. With a null GUID
			// the message is only the resource text, because null concatenates as empty.
			if ( guid != null && m_topics.Contains ( guid ) ) 
			{
				HelpItem item = (HelpItem)m_topics[guid];
				// Raised through the singleton, so handlers registered on Instance receive it
				// whichever HelpSystem object ShowHelp was called on.
				HelpSystem.Instance.DoRaiseHelp( item, isModal );
			}
			else
				throw new System.Exception( guid + CommonData_HelpSystem_UnregisteredGUID );
		}


		public IGUIDHelper GetActiveControlGUID( Control container )
		{
			// The focused control comes first: for a container control the search recurses into
			// its ActiveControl, and the container itself is considered only when that branch
			// finds nothing.
			if (container is ContainerControl && ((ContainerControl)container).ActiveControl != null)
			{
				IGUIDHelper result = GetIGUIDControl( ((ContainerControl)container).ActiveControl ); 
				// Call recursively on an active control.
				if (result != null)
					return result;
			}

			if (container is IGUIDHelper && ((IGUIDHelper)container).GUID != null) 	
				return (IGUIDHelper)container;

			return null;

		}

		public IGUIDHelper GetNearestControlGUID( Control container )
		{
			// A control with its own non-null GUID wins. Otherwise visible children are searched
			// in Controls order, the first hit is returned, and null means none had one.
			if (container is IGUIDHelper && ((IGUIDHelper)container).GUID != null) 	
				return (IGUIDHelper)container;
			else
			{
				IGUIDHelper result = null;
				foreach (Control ctrl in container.Controls)	
					if (ctrl.Visible)
					{
						result = GetIGUIDControl( ctrl );
						if (result != null)
							return result;
					}
				return result;
			}
		}

		public IGUIDHelper GetIGUIDControl( Control container )
		{
			// Example: a form without a GUID has an active text box inside a panel that has GUID
			// G. The active branch finds nothing in the text box, then the nearest search reaches
			// the visible panel and returns it.
			IGUIDHelper result = GetActiveControlGUID( container );
			if (result == null)
				result = GetNearestControlGUID( container );

			return result;
		}

	}//Help System Class

}
