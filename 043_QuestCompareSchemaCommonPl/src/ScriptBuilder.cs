/*
 * Accumulates script text block by block in one StringBuilder. Checkpoints record offsets that
 * BuiltScriptArray uses to split the text into pieces. A table of modifiers carries per-script
 * options, and Direction with GenerationMode decides which schema side applies. In
 * ReplaceDirection mode, keyed blocks are also recorded in the offset-block collection.
 * InitBuilder resets the text and checkpoints unless BuildMode is ImmutableMode.
 */
namespace Quest.Compare.Schema.Common.Pl
{
	using System;
	using System.Text;
	using System.Collections;
	using Quest.Compare.General.SysInterfaces;
	using Quest.Compare.Schema.Common.PlInterfaces;

	/// <summary>
	/// IScriptBuilder implementation.
	/// </summary>
	public class ScriptBuilder : IScriptBuilder
	{
		// FIELD SECTION ==========================================================
		// ========================================================================
		private StringBuilder m_StringBuilder = new StringBuilder();
		/// <summary>
		/// Maps each modifier to its value. SetModifier without a value stores true, and a missing
		/// key reads as null.
		/// </summary>
		private Hashtable m_htModifiers = new Hashtable();
		/// <summary>
		/// Character offsets into m_StringBuilder where pieces end. Checkpoint keeps them free of
		/// duplicates.
		/// </summary>
		private ArrayList m_alCheckpoints = new ArrayList();
		private bool m_bDirection;
		private ScriptGenerationMode m_GenerationMode;
		private ScriptBuildMode m_BuildMode;
		private ICNSOffsetBlocks m_Blocks;
		// ========================================================================
		// ========================================================================

	
		public bool Direction
		{
			get
			{
				return m_bDirection;
			}
			set
			{
				m_bDirection = value;
			}
		}


		public bool SchemaDirection
		{
			get
			{
				// ReplaceDirection inverts Direction; every other mode uses it unchanged.
				return((GenerationMode == ScriptGenerationMode.ReplaceDirection) ? !Direction : Direction); 
			}
		}

		
		public ScriptGenerationMode GenerationMode
		{
			get
			{
				return m_GenerationMode;
			}
			set
			{
				m_GenerationMode = value;
			}
		}


		public ScriptBuildMode BuildMode
		{
			get
			{
				return m_BuildMode;
			}
			set
			{
				m_BuildMode = value;
			}
		}


		public ICNSOffsetBlocks Blocks
		{
			get
			{
				return m_Blocks;
			}
			set
			{
				m_Blocks = value;
			}
		}


		public string BuiltScript{get{return m_StringBuilder == null ? String.Empty : m_StringBuilder.ToString();}}
		public string[] BuiltScriptArray
		{
			get
			{
				if(m_StringBuilder == null)
					return new string[]{};
				// Adds the current end as a final checkpoint so the last piece is included, and
				// the list keeps that offset afterwards. Example: checkpoints 10 and 25 on 40
				// characters give pieces [0,10), [10,25) and [25,40).
				Checkpoint();

				string[] arrResult = new string[m_alCheckpoints.Count];
				string sResult  = m_StringBuilder.ToString();
				for(int i = 0; i < m_alCheckpoints.Count; i ++)
				{
					int nBegin;
					if(i > 0)
						nBegin = (int)m_alCheckpoints[i-1];
					else
						nBegin = 0;
					int nEnd = (int)m_alCheckpoints[i];
					arrResult[i] = sResult.Substring(nBegin, nEnd - nBegin);
				}
				return arrResult;
			}
		}

		public bool IsModifierPresent(ScriptModifier scriptModifier)
		{
			return m_htModifiers.ContainsKey(scriptModifier);
		}
		public void ClearModifier(ScriptModifier scriptModifier)
		{
			if(IsModifierPresent(scriptModifier))
				m_htModifiers.Remove(scriptModifier);
		}
		public void SetModifier(ScriptModifier scriptModifier)
		{
			if(IsModifierPresent(scriptModifier))
				m_htModifiers[scriptModifier] = true;
			else
				m_htModifiers.Add(scriptModifier, true);
		}
		public void SetModifier(ScriptModifier scriptModifier, object Value)
		{
			if(IsModifierPresent(scriptModifier))
				m_htModifiers[scriptModifier] = Value;
			else
				m_htModifiers.Add(scriptModifier, Value);
		}
		public object GetModifier(ScriptModifier scriptModifier)
		{
			if(IsModifierPresent(scriptModifier))
				return m_htModifiers[scriptModifier];
			return null;
		}


		public void InitBuilder()
		{
			if(m_BuildMode != ScriptBuildMode.ImmutableMode)
			{
				m_StringBuilder = new StringBuilder();
				m_alCheckpoints.Clear();
			}
		}

		public void Checkpoint()
		{
			// Skipping an offset already present avoids empty pieces when checkpointing twice with
			// no text in between.
			if(!m_alCheckpoints.Contains(m_StringBuilder.Length))
				m_alCheckpoints.Add(m_StringBuilder.Length);
		}


		public void BlockAppend(string block)
		{
			BlockAppend(null, block); 
		}
		public void BlockAppend(object key, string block)
		{
			if(m_StringBuilder == null)
				throw new System.ApplicationException("Need to init builder to build.");

			// Keyed blocks are recorded only in ReplaceDirection mode when a Blocks collection is
			// set. The text is appended in every case.
			if(key != null && m_GenerationMode == ScriptGenerationMode.ReplaceDirection && m_Blocks != null)
				m_Blocks.Add(key, block);

			m_StringBuilder.Append(block);
		}



		/// <summary>
		/// The copy starts with empty text and has no checkpoints or Blocks. Its modifier table is
		/// a shallow copy, so the value objects are shared with this builder.
		/// </summary>
		public object Clone()
		{
			ScriptBuilder scriptBuilder = new ScriptBuilder();
			scriptBuilder.m_StringBuilder = new StringBuilder();
			scriptBuilder.Direction = Direction;
			scriptBuilder.GenerationMode = GenerationMode;
			scriptBuilder.BuildMode = BuildMode;
			scriptBuilder.m_htModifiers = (Hashtable)m_htModifiers.Clone();
			return scriptBuilder;
		}

	}
}
