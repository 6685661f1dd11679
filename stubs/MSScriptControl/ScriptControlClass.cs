// Stand-in for the Microsoft Script Control (MSScriptControl.ScriptControlClass). There is no
// VBScript/JScript engine here: the control keeps the language and code it is given.
namespace MSScriptControl
{
	public class ScriptControlClass
	{
		private readonly Error m_error = new Error();
		private string m_code = string.Empty;

		public string Language { get; set; }
		public bool AllowUI { get; set; }
		public bool UseSafeSubset { get; set; }
		public Error Error { get { return m_error; } }

		public void AddCode(string code)
		{
			m_code += code;
		}
	}
}
