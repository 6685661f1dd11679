/*
 * Builds a sync script from text blocks. A builder is configured with a direction, a generation
 * mode, a build mode and optional ScriptModifier flags. InitBuilder prepares it, BlockAppend adds
 * blocks with or without a key, and the result is read as BuiltScript or BuiltScriptArray. It is
 * ICloneable, so a configured builder can be copied.
 */
using System;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Summary description for IScriptBuilder.
	/// </summary>
	public interface IScriptBuilder : ICloneable
	{
		bool Direction { get; set; }
		bool SchemaDirection { get; }
		ScriptGenerationMode GenerationMode { get; set; }
		ScriptBuildMode BuildMode { get; set; }
		void ClearModifier(ScriptModifier scriptModifier);
		bool IsModifierPresent(ScriptModifier scriptModifier);
		void SetModifier(ScriptModifier scriptModifier);
		void SetModifier(ScriptModifier scriptModifier, object Value);
		object GetModifier(ScriptModifier scriptModifier);

		string BuiltScript { get; }
		string[] BuiltScriptArray { get; }
		ICNSOffsetBlocks Blocks { get; set; }
		
		void InitBuilder();
		
		void Checkpoint();
		
		void BlockAppend(string sBlock);
		void BlockAppend(object sKey, string sBblock);
	}
}
