/*
 * Tracks, alongside the two compared texts, named offset blocks and regions for each document,
 * each kept in a main collection and, when a MarkFile flag is set, also in a correspondences
 * collection. Text is built by appending: AppendBlock, or AppendBlocks for both sides, records a
 * region over the new span, appends the text, then records a block at the new end offset. A region
 * opens with a MarkRegionBegin call and closes with a MarkRegionEnd call, linked by a pending
 * region name kept per document. Any document argument other than DocSecond is treated as the
 * first document. SetText and ClearText reset all block and region state of the document they
 * touch.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Contain compared documents (Code+SyntaxEditor+Notify+Special+ContainedSourceAdds+Blocks).
	/// </summary>
	public class CNSComparedDocs : ComparedDocsSE, ICNSComparedDocs
	{
		/// <summary>
		/// Name of the block that SetText adds over a whole non-empty text, ending at its last
		/// offset.
		/// </summary>
		public const string c_sDefaultTextBlockName = "Default_AllTextBlock";


		private bool						m_bHighlightExtended;

		private ICNSOffsetBlocks			m_ioffsetblocksBlocksFirst;
		private ICNSOffsetBlocks			m_ioffsetblocksBlocksSecond;

		private ICNSOffsetBlocks			m_ioffsetblocksCorrespondencesFirst;
		private ICNSOffsetBlocks			m_ioffsetblocksCorrespondencesSecond;

		/// <summary>
		/// Name from the last MarkRegionBegin call for the first document (the next field for the
		/// second) that no end call has closed yet; empty means no region is open. Only one name is
		/// held per document, so a second begin replaces it and the next end closes under the later
		/// name.
		/// </summary>
		private string						m_sOpeningRegionNameFirst = string.Empty;
		private string						m_sOpeningRegionNameSecond = string.Empty;

		private ICNSOffsetBlocks			m_ioffsetblocksRegionsFirst;
		private ICNSOffsetBlocks			m_ioffsetblocksRegionsSecond;

		private ICNSOffsetBlocks			m_ioffsetblocksCorrespondRegsFirst;
		private ICNSOffsetBlocks			m_ioffsetblocksCorrespondRegsSecond;


		public CNSComparedDocs(object docFirst, object docSecond) : this(docFirst, docSecond, 0)
		{
		}

		/// <summary>
		/// All eight collections start empty so that Dispose and the Append and Add methods find
		/// them ready; the properties may replace them later.
		/// </summary>
		public CNSComparedDocs(object docFirst, object docSecond, int nInitLength) : base(docFirst, docSecond, nInitLength)
		{
			m_ioffsetblocksBlocksFirst = new CNSOffsetBlocks();
			m_ioffsetblocksBlocksSecond = new CNSOffsetBlocks();

			m_ioffsetblocksCorrespondencesFirst = new CNSOffsetBlocks();
			m_ioffsetblocksCorrespondencesSecond = new CNSOffsetBlocks();


			m_ioffsetblocksRegionsFirst = new CNSOffsetBlocks();
			m_ioffsetblocksRegionsSecond = new CNSOffsetBlocks();

			m_ioffsetblocksCorrespondRegsFirst = new CNSOffsetBlocks();
			m_ioffsetblocksCorrespondRegsSecond = new CNSOffsetBlocks();
		}

		/// <summary>
		/// Dispose resources
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
		}


		/// <summary>
		/// Overloaded!
		/// Dispose resources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Empties the blocks, correspondences, regions and region correspondences of both
			// documents; the documents themselves are not touched here.
			if (disposing)
			{
				m_ioffsetblocksBlocksFirst.Clear();
				m_ioffsetblocksBlocksSecond.Clear();

				m_ioffsetblocksCorrespondencesFirst.Clear();
				m_ioffsetblocksCorrespondencesSecond.Clear();


				m_ioffsetblocksRegionsFirst.Clear();
				m_ioffsetblocksRegionsSecond.Clear();

				m_ioffsetblocksCorrespondRegsFirst.Clear();
				m_ioffsetblocksCorrespondRegsSecond.Clear();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Specified! Type(Owner) object its will done by SyntaxDocument
		/// </summary>
		public virtual ICNSOffsetBlocks BlocksFirst
		{
			// Main block collection of the first document, filled by SetText and AppendBlock; a
			// value set here is the one those methods and ClearBlocks use from then on.
			get
			{
				return m_ioffsetblocksBlocksFirst;
			}
			set
			{
				m_ioffsetblocksBlocksFirst = value;
			}
		}

		/// <summary>
		/// Specified! Type(Owner) object its will done by SyntaxDocument
		/// </summary>
		public virtual ICNSOffsetBlocks BlocksSecond
		{
			get
			{
				return m_ioffsetblocksBlocksSecond;
			}
			set
			{
				m_ioffsetblocksBlocksSecond = value;
			}
		}


		/// <summary>
		/// Specified! Type(Owner) object its will done by SyntaxDocument
		/// </summary>
		public virtual ICNSOffsetBlocks CorrespondencesFirst
		{
			// Receives only the first document's blocks that carry a MarkFile flag, next to their
			// entry in BlocksFirst.
			get
			{
				return m_ioffsetblocksCorrespondencesFirst;
			}
			set
			{
				m_ioffsetblocksCorrespondencesFirst = value;
			}
		}


		/// <summary>
		/// Specified! Type(Owner) object its will done by SyntaxDocument
		/// </summary>
		public virtual ICNSOffsetBlocks CorrespondencesSecond
		{
			get
			{
				return m_ioffsetblocksCorrespondencesSecond;
			}
			set
			{
				m_ioffsetblocksCorrespondencesSecond = value;
			}
		}



		public override bool SetText(object oDocument, string sText)
		{
			// Blocks and regions are cleared before the text changes, so offsets recorded against
			// the old text never outlive it.
			ClearBlocks(oDocument);
			ClearRegions(oDocument);

			bool bResult = base.SetText(oDocument, sText);

			int nTextLength = GetTextLength(oDocument);
			// An empty result returns false even when the write succeeded, and adds no default
			// block; ClearText ends up on this path, since clearing writes empty text.
			if (nTextLength <= 0)
				return false;

			// Example: after SetText with ten characters, one block named by
			// c_sDefaultTextBlockName ends at offset 9; false keeps it out of the correspondences.
			ICNSOffsetBlock ioffsetblock = AddBlock(oDocument, c_sDefaultTextBlockName, nTextLength-1, false, null);

			return bResult&&(ioffsetblock!=null);
		}

		public override bool AddText(object oDocument, ref string sText)
		{
			// Calls the base SetText, not this class's, so the blocks and regions already recorded
			// survive; going through this SetText would clear them and add a default block. The
			// joined text is written whole.
			return  base.SetText(oDocument, base.GetText(oDocument)+sText);
		}


		public virtual bool AppendBlocks(ref string sText1, ref string sText2, string sName,
										ICNSOffsetBlock_States ioffsetblocks_States1,
										ICNSOffsetBlock_States ioffsetblocks_States2,
										ICNSOffsetBlock        ioffsetblockParent1,
										ICNSOffsetBlock        ioffsetblockParent2,
										string sLabel1, string sLabel2,
										out ICNSOffsetBlock ioffsetblock1,
										out ICNSOffsetBlock ioffsetblock2)
		{
			ioffsetblock1 = null;
			ioffsetblock2 = null;

			bool bRet1 = (sText1!=null)&&(sText1.Length>0);
			bool bRet2 = (sText2!=null)&&(sText2.Length>0);

			// When either side is null or empty, the MarkFile flags are removed from both states,
			// so no block reaches a correspondences collection without a partner. Example: sText1
			// "abc" with an empty sText2 appends only to the first document, as a plain block.
			if ((!bRet1)||(!bRet2))
			{
				ioffsetblocks_States1 &= ~(ICNSOffsetBlock_States.MarkFileBegins|ICNSOffsetBlock_States.MarkFileEnds|ICNSOffsetBlock_States.MarkFileBody);
				ioffsetblocks_States2 &= ~(ICNSOffsetBlock_States.MarkFileBegins|ICNSOffsetBlock_States.MarkFileEnds|ICNSOffsetBlock_States.MarkFileBody);
			}

			if (bRet1)
				ioffsetblock1 = AppendBlock(DocFirst, ref sText1, sName, ioffsetblocks_States1, ioffsetblockParent1, sLabel1);

			if (bRet2)
				ioffsetblock2 = AppendBlock(DocSecond, ref sText2, sName, ioffsetblocks_States2, ioffsetblockParent2, sLabel2);

			// With both sides present both blocks must exist; with one side present only its block
			// counts; with both empty the result is false.
			if (bRet1&&bRet2)
				return (ioffsetblock1!=null)&&(ioffsetblock2!=null);

			return (bRet1&&(ioffsetblock1!=null))||(bRet2&&(ioffsetblock2!=null));
		}

		public virtual bool AppendBlocks(ref string sText1, ref string sText2, string sName,
										ICNSOffsetBlock_States ioffsetblocks_States1,
										ICNSOffsetBlock_States ioffsetblocks_States2,
										ICNSOffsetBlock        ioffsetblockParent1,
										ICNSOffsetBlock        ioffsetblockParent2,
										out ICNSOffsetBlock ioffsetblock1,
										out ICNSOffsetBlock ioffsetblock2)
		{
			return AppendBlocks(ref sText1, ref sText2, sName, ioffsetblocks_States1, ioffsetblocks_States2, ioffsetblockParent1, ioffsetblockParent2, string.Empty, string.Empty, out ioffsetblock1, out ioffsetblock2);
		}

		public virtual bool AppendBlocks(ref string sText1, ref string sText2, string sName,
										ICNSOffsetBlock_States ioffsetblocks_States1,
										ICNSOffsetBlock_States ioffsetblocks_States2,
										string sLabel)
		{
			ICNSOffsetBlock ioffsetblock1;
			ICNSOffsetBlock ioffsetblock2;

			// No parents and one label for both sides; the created blocks are discarded and only
			// success is returned.
			return AppendBlocks(ref sText1, ref sText2, sName,
								ioffsetblocks_States1, ioffsetblocks_States2,
								null, null, sLabel, sLabel,
								out ioffsetblock1, out ioffsetblock2);
		}


		public virtual ICNSOffsetBlock AppendBlockFirst(ref string sText, string sName, 
												ICNSOffsetBlock_States ioffsetblocks_States,
												ICNSOffsetBlock        ioffsetblockParent,
												string sLabel)
		{
			return AppendBlock(DocFirst, ref sText, sName, ioffsetblocks_States, ioffsetblockParent, sLabel);
		}

		public virtual ICNSOffsetBlock AppendBlockSecond(ref string sText, string sName, 
												ICNSOffsetBlock_States ioffsetblocks_States,
												ICNSOffsetBlock        ioffsetblockParent,
												string sLabel)
		{
			return AppendBlock(DocSecond, ref sText, sName, ioffsetblocks_States, ioffsetblockParent, sLabel);
		}

		public virtual ICNSOffsetBlock AppendBlock(object oDocument, ref string sText, string sName,
												ICNSOffsetBlock_States ioffsetblocks_States,
												ICNSOffsetBlock        ioffsetblockParent,
												string sLabel)
		{
			ICNSOffsetBlocks ioffsetblocks;
			ICNSOffsetBlocks ioffsetblocksCorrespond;
			// Any document other than DocSecond selects the first document's collections.
			if (oDocument==DocSecond)
			{
				ioffsetblocks = BlocksSecond;
				ioffsetblocksCorrespond = CorrespondencesSecond;
			}
			else
			{
				ioffsetblocks = BlocksFirst;
				ioffsetblocksCorrespond = CorrespondencesFirst;
			}

			// New block will be start: nCurrentOffset
			int nCurrentOffset = GetTextLength(oDocument);

			// The span uses SEDocumentAdv.GetStringLengthInSE rather than sText.Length.
			int nNewOffset = nCurrentOffset + SEDocumentAdv.GetStringLengthInSE(ref sText);

			// No modifycations??
			if (nNewOffset<=0)
			{
				// Reached only when the document is empty and the text adds nothing.
				return null;
			}
			
			// The region is recorded before the text is added, over old length to old length plus
			// added length minus one; example: length 10 and five added characters give a region
			// from 10 to 14. Its result is not checked.
			AddRegion(oDocument, nCurrentOffset, nNewOffset-1, sName, ioffsetblocks_States, ioffsetblockParent, sLabel);

			// Add text
			AddText(oDocument, ref sText);

			// The block end is taken from the actual length after the append, not from the
			// computed value.
			nNewOffset = GetTextLength(oDocument);

			// Create new block (and add to global blocks collection!):
			ICNSOffsetBlock ioffsetblock = null;
			// Without MarkInsideValidRsIRh the text and region are still added, but no block is
			// created and null is returned.
			if ((ioffsetblocks_States&ICNSOffsetBlock_States.MarkInsideValidRsIRh)!=0)
			{
				ioffsetblock = ioffsetblocks.AddBlock(nNewOffset-1, sName,
					ioffsetblocks_States, ioffsetblockParent);
				if (ioffsetblock==null) return null;


				// Only blocks carrying a MarkFile flag go into the correspondences; a failed add
				// there returns null although the block stays in the main collection.
				if ((ioffsetblocks_States&(ICNSOffsetBlock_States.MarkFileBegins|
					ICNSOffsetBlock_States.MarkFileEnds|
					ICNSOffsetBlock_States.MarkFileBody))!=0)
				{
					// Add to global correspondences collection too!:
					if (ioffsetblocksCorrespond.AddBlock(ioffsetblock)==null)
						return null;
				}
			}
			return ioffsetblock;
		}


		public override void ClearText(object oDocument)
		{
			// The base ClearText writes empty text through this class's SetText, which already
			// clears blocks and regions and returns false; the two calls below clear again.
			base.ClearText(oDocument);

			ClearBlocks(oDocument);
			ClearRegions(oDocument);
		}


		public virtual void ClearBlocksFirst()
		{
			ClearBlocks(DocFirst);
		}

		public virtual void ClearBlocksSecond()
		{
			ClearBlocks(DocSecond);
		}

		public virtual void ClearBlocks(object oDocument)
		{
			// The null checks cover collections replaced with null through the property setters.
			if (oDocument==DocSecond)
			{
				if (m_ioffsetblocksBlocksSecond!=null)
					m_ioffsetblocksBlocksSecond.Clear();
				if (m_ioffsetblocksCorrespondencesSecond!=null)
					m_ioffsetblocksCorrespondencesSecond.Clear();
			}
			else
			{
				if (m_ioffsetblocksBlocksFirst!=null)
					m_ioffsetblocksBlocksFirst.Clear();
				if (m_ioffsetblocksCorrespondencesFirst!=null)
					m_ioffsetblocksCorrespondencesFirst.Clear();
			}
		}


		public virtual bool HighlightExtended
		{
			get
			{
				return m_bHighlightExtended;
			}
			set
			{
				m_bHighlightExtended = value;
			}
		}




		public virtual ICNSOffsetBlocks RegionsFirst
		{
			get
			{
				return m_ioffsetblocksRegionsFirst;
			}
			set
			{
				m_ioffsetblocksRegionsFirst = value;
			}
		}



		public virtual ICNSOffsetBlocks RegionsSecond
		{
			get
			{
				return m_ioffsetblocksRegionsSecond;
			}
			set
			{
				m_ioffsetblocksRegionsSecond = value;
			}
		}


		public virtual ICNSOffsetBlocks CorrespondRegsFirst
		{
			get
			{
				return m_ioffsetblocksCorrespondRegsFirst;
			}
			set
			{
				m_ioffsetblocksCorrespondRegsFirst = value;
			}
		}




		public virtual ICNSOffsetBlocks CorrespondRegsSecond
		{
			get
			{
				return m_ioffsetblocksCorrespondRegsSecond;
			}
			set
			{
				m_ioffsetblocksCorrespondRegsSecond = value;
			}
		}




		public virtual bool AddRegions(int nStartOffset1, int nStopOffset1, int nStartOffset2, int nStopOffset2, string sName,
			ICNSOffsetBlock_States ioffsetblocks_States1,
			ICNSOffsetBlock_States ioffsetblocks_States2,
			ICNSOffsetBlock        ioffsetblockParent1,
			ICNSOffsetBlock        ioffsetblockParent2,
			string sLabel1, string sLabel2,
			out ICNSOffsetBlock ioffsetblock1,
			out ICNSOffsetBlock ioffsetblock2)
		{
			ioffsetblock1 = null;
			ioffsetblock2 = null;

			// A stop offset of zero or less means nothing for that side; the MarkFile flags are
			// then dropped from both sides and the return rule matches AppendBlocks.
			bool bRet1 = (nStopOffset1>0);
			bool bRet2 = (nStopOffset2>0);

			if ((!bRet1)||(!bRet2))
			{
				ioffsetblocks_States1 &= ~(ICNSOffsetBlock_States.MarkFileBegins|ICNSOffsetBlock_States.MarkFileEnds|ICNSOffsetBlock_States.MarkFileBody);
				ioffsetblocks_States2 &= ~(ICNSOffsetBlock_States.MarkFileBegins|ICNSOffsetBlock_States.MarkFileEnds|ICNSOffsetBlock_States.MarkFileBody);
			}

			if (bRet1)
				ioffsetblock1 = AddRegion(DocFirst, nStartOffset1, nStopOffset1, sName, ioffsetblocks_States1, ioffsetblockParent1, sLabel1);

			if (bRet2)
				ioffsetblock2 = AddRegion(DocSecond, nStartOffset2, nStopOffset2, sName, ioffsetblocks_States2, ioffsetblockParent2, sLabel2);

			if (bRet1&&bRet2)
				return (ioffsetblock1!=null)&&(ioffsetblock2!=null);

			return (bRet1&&(ioffsetblock1!=null))||(bRet2&&(ioffsetblock2!=null));
		}


		public virtual ICNSOffsetBlock AddRegionFirst(int nStartOffset, int nStopOffset, string sName, 
												ICNSOffsetBlock_States ioffsetblocks_States,
												ICNSOffsetBlock        ioffsetblockParent,
												string sLabel)
		{
			return AddRegion(DocFirst, nStartOffset, nStopOffset, sName, ioffsetblocks_States, ioffsetblockParent, sLabel);
		}


		public virtual ICNSOffsetBlock AddRegionSecond(int nStartOffset, int nStopOffset, string sName, 
												ICNSOffsetBlock_States ioffsetblocks_States,
												ICNSOffsetBlock        ioffsetblockParent,
												string sLabel)
		{
			return AddRegion(DocSecond, nStartOffset, nStopOffset, sName, ioffsetblocks_States, ioffsetblockParent, sLabel);
		}


		public virtual ICNSOffsetBlock AddRegion(object oDocument, int nStartOffset, int nStopOffset, string sName, 
												ICNSOffsetBlock_States ioffsetblocks_States,
												ICNSOffsetBlock        ioffsetblockParent,
												string sLabel)
		{
			ICNSOffsetBlocks ioffsetblocks;
			ICNSOffsetBlocks ioffsetblocksCorrespond;

			if (oDocument==DocSecond)
			{
				ioffsetblocks = RegionsSecond;
				ioffsetblocksCorrespond = CorrespondRegsSecond;
			}
			else
			{
				ioffsetblocks = RegionsFirst;
				ioffsetblocksCorrespond = CorrespondRegsFirst;
			}

			// Create new block (and add to global blocks collection!):
			ICNSOffsetBlock ioffsetblock = null;
			// Regions need MarkInsideValidRs; without it nothing is recorded and null is returned.
			if ((ioffsetblocks_States&ICNSOffsetBlock_States.MarkInsideValidRs)==0)
				return null;

			if ((ioffsetblocks_States&ICNSOffsetBlock_States.MarkRegionBegin)!=0)
			{
				// The begin marker is stored at nStartOffset with the end flag removed, so a call
				// carrying both flags yields two separate markers.
				ICNSOffsetBlock_States ioffsetblocks_StatesNew = ioffsetblocks_States&(~ICNSOffsetBlock_States.MarkRegionEnd);

				ioffsetblock = ioffsetblocks.AddBlock(nStartOffset, sName,
														ioffsetblocks_StatesNew, ioffsetblockParent,
														sLabel);

				// The pending name is set even when the block add returned null.
				if (oDocument==DocSecond)
					m_sOpeningRegionNameSecond = sName;
				else
					m_sOpeningRegionNameFirst = sName;

				// The result of the correspondence add is ignored here, unlike in AppendBlock.
				if ((ioffsetblock!=null)&&((ioffsetblocks_States&(ICNSOffsetBlock_States.MarkFileBegins|
					ICNSOffsetBlock_States.MarkFileEnds|
					ICNSOffsetBlock_States.MarkFileBody))!=0))
				{
					// Add to global correspondences collection too!:
					ioffsetblocksCorrespond.AddBlock(ioffsetblock);
				}
			}

			if ((ioffsetblocks_States&ICNSOffsetBlock_States.MarkRegionEnd)!=0)
			{
				// An end marker needs a pending name and is recorded at nStopOffset under that
				// name, not sName. An empty sName never opens a closable region, since empty means
				// nothing is pending.
				if ((oDocument==DocSecond&&m_sOpeningRegionNameSecond!=string.Empty)||
					(oDocument!=DocSecond&&m_sOpeningRegionNameFirst!=string.Empty))
				{
					ICNSOffsetBlock_States ioffsetblocks_StatesNew = ioffsetblocks_States&(~ICNSOffsetBlock_States.MarkRegionBegin);

					ioffsetblock = ioffsetblocks.AddBlock(nStopOffset,
						(oDocument==DocSecond)?m_sOpeningRegionNameSecond:m_sOpeningRegionNameFirst,
						ioffsetblocks_StatesNew, ioffsetblockParent, sLabel);
					
					// The pending name is cleared only after a successful add. Example: both flags
					// with start 10, stop 14 and name "R" record a begin at 10 and an end at 14,
					// both named "R", and return the end marker.
					if (ioffsetblock!=null)
					{
						if (oDocument==DocSecond)
							m_sOpeningRegionNameSecond = string.Empty;
						else
							m_sOpeningRegionNameFirst = string.Empty;

						if ((ioffsetblocks_States&(ICNSOffsetBlock_States.MarkFileBegins|
							ICNSOffsetBlock_States.MarkFileEnds|
							ICNSOffsetBlock_States.MarkFileBody))!=0)
						{
							// Add to global correspondences collection too!:
							ioffsetblocksCorrespond.AddBlock(ioffsetblock);
						}
					}
				}
			}
			// Returns the result of the last add attempted: the end marker when an end was tried,
			// else the begin marker; null when neither ran.
			return ioffsetblock;
		}


		public virtual void ClearRegionsFirst()
		{
			ClearRegions(DocFirst);
		}

		public virtual void ClearRegionsSecond()
		{
			ClearRegions(DocSecond);
		}

		public virtual void ClearRegions(object oDocument)
		{
			if (oDocument==DocSecond)
			{
				// Dropping the pending name means a later end call finds no open region.
				m_sOpeningRegionNameSecond = string.Empty;
				if (m_ioffsetblocksRegionsSecond!=null)
					m_ioffsetblocksRegionsSecond.Clear();
				if (m_ioffsetblocksCorrespondRegsSecond!=null)
					m_ioffsetblocksCorrespondRegsSecond.Clear();
			}
			else
			{
				m_sOpeningRegionNameFirst = string.Empty;
				if (m_ioffsetblocksRegionsFirst!=null)
					m_ioffsetblocksRegionsFirst.Clear();
				if (m_ioffsetblocksCorrespondRegsFirst!=null)
					m_ioffsetblocksCorrespondRegsFirst.Clear();
			}
		}


		/// <summary>
		/// Blocks made here get only an end offset, name and parent, with no states; SetText passes
		/// false, so on that path only the main collection is filled.
		/// </summary>
		private ICNSOffsetBlock AddBlock(object oDocument, string sName, int nEndOffset, bool bHasCorrespondBlock, ICNSOffsetBlock ioffsetblockParent)
		{
			ICNSOffsetBlocks ioffsetblocks;
			ICNSOffsetBlocks ioffsetblocksCorrespond;

			if (oDocument==DocSecond)
			{
				ioffsetblocks = BlocksSecond;
				ioffsetblocksCorrespond = CorrespondencesFirst;
			}
			else
			{
				ioffsetblocks = BlocksFirst;
				ioffsetblocksCorrespond = CorrespondencesSecond;
			}

			ICNSOffsetBlock ioffsetblock = ioffsetblocks.AddBlock(nEndOffset, sName, ioffsetblockParent);
			if (ioffsetblock==null) return null;

			if (bHasCorrespondBlock)
			{
				// Add to global correspondences collection too!:
				if (ioffsetblocksCorrespond.AddBlock(ioffsetblock)==null) return null;
			}

			return ioffsetblock;
		}
	}
}
