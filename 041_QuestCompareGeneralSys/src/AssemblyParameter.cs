/*
 * Pairs an integer parameter with an assembly and an untyped tag. Equality and hashing use only
 * the assembly and the parameter, so two instances with different tags compare equal.
 */
using System;
using System.Reflection;

namespace Quest.Compare.General.Sys
{
	public class AssemblyParameter
	{
		public int Parameter;
		public Assembly LinkedAssembly;
		public object Tag;

		public AssemblyParameter(int nParam, Assembly asmbl, object oTag) : this()
		{
			Parameter = nParam;
			LinkedAssembly = asmbl;
			Tag = oTag;
		}

		public AssemblyParameter()
		{
		}

		/// <summary>
		/// Accepts AssemblyParameter or any subclass. The assemblies are compared by reference and
		/// the parameters by value.
		/// </summary>
		public override bool Equals(object oObj)
		{
			if (oObj == null)
				return false;

			Type type = oObj.GetType();
			if (type != typeof(AssemblyParameter) && !type.IsSubclassOf(typeof(AssemblyParameter)))
				return false;

			AssemblyParameter asmblparam = (AssemblyParameter)oObj;
			return LinkedAssembly == asmblparam.LinkedAssembly && Parameter == asmblparam.Parameter;
		}

		public override int GetHashCode()
		{
			// A null assembly hashes as 0, so Parameter 2 with no assembly gives 17 * 0 + 97 * 2 =
			// 194.
			int nAssemblyHash = LinkedAssembly != null ? LinkedAssembly.GetHashCode() : 0;
			return 17 * nAssemblyHash + 97 * Parameter;
		}

		public static bool operator ==(AssemblyParameter asmblparam, object oObj)
		{
			// object.Equals handles null on either side before it calls the overridden Equals
			// above.
			return object.Equals(asmblparam, oObj);
		}

		public static bool operator !=(AssemblyParameter asmblparam, object oObj)
		{
			return !object.Equals(asmblparam, oObj);
		}

		public static readonly AssemblyParameter Empty = new AssemblyParameter();
	}
}
