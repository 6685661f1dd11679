/*
 * Pairs an integer parameter with an assembly and a free-form Tag, giving the pair value equality
 * on assembly and parameter; Empty holds parameter 0 and no assembly.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace Quest.DBAdmin.Common.Sys
{
	/// <summary>
	/// Specifies a parameter that is linked to an assembly.
	/// </summary>
	public class AssemblyParameter
	{
		public readonly static AssemblyParameter Empty = new AssemblyParameter();

		public AssemblyParameter()
		{}

		public AssemblyParameter(int nParam, Assembly asmbl, object oTag) : this()
		{
			this.Parameter = nParam;
			this.LinkedAssembly = asmbl;
			this.Tag = oTag;
		}

		public int Parameter;
		public Assembly LinkedAssembly;
		public object	Tag;

		/// <summary>
		/// Instances of this type or a subclass are equal when LinkedAssembly compares equal with
		/// == and Parameter matches; Tag is ignored.
		/// </summary>
		public override bool Equals(object oObj)
		{
			if (oObj == null)
				return false;

			if (oObj.GetType() != typeof(AssemblyParameter) &&
				!oObj.GetType().IsSubclassOf(typeof(AssemblyParameter)))
				return false;

			AssemblyParameter asmblParamCompared = (AssemblyParameter)oObj;

			if (this.LinkedAssembly == asmblParamCompared.LinkedAssembly &&
				this.Parameter == asmblParamCompared.Parameter)
				return true;

			return false;
		}

		public override int GetHashCode()
		{
			// Hashes the same fields Equals compares, with a null assembly counting as 0: a null
			// assembly with Parameter 2 gives 97 * 2 = 194.
			return (17 * (this.LinkedAssembly == null ? 0 : this.LinkedAssembly.GetHashCode())) + (97 * this.Parameter);
		}

    public static bool operator == (AssemblyParameter asmblparam, object oObj)
    {
      return System.Object.Equals(asmblparam, oObj);
    }

    public static bool operator != (AssemblyParameter asmblparam, object oObj)
    {
      return !(System.Object.Equals(asmblparam, oObj));
    }
	} // class AssemblyParameter
} // namespace
