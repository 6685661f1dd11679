/*
 * Holds the SMTP login method, user name and password. A property grid shows them as an expandable
 * object ordered by PropertyOrder, and a dedicated serializer writes them to workflow markup.
 * ToString builds the collapsed summary with the password masked.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Workflow.ComponentModel.Serialization;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Login and authentication options for the SMTP server.
	/// </summary>
	[Serializable]
	[DesignerSerializer(typeof(SmtpServerAuthenticationSerializer), typeof(WorkflowMarkupSerializer))]
	[Description("Expand to see login and authentication options for the SMTP server.")]
	[TypeConverter(typeof(PropertySorter))]
	public sealed class SmtpServerAuthentication
	{
		private AuthenticationMethod authenticationMethod;
		private string userName;
		private string password;

		/// <summary>
		/// Starts true for every instance, and Clone does not copy it, so a clone also starts true.
		/// </summary>
		internal bool IsNewInstance = true;

		public SmtpServerAuthentication()
		{
		}

		public override string ToString()
		{
			// With no authentication method the summary is just None, whatever user or password is
			// stored.
			if (authenticationMethod == AuthenticationMethod.None)
			{
				return "None";
			}
			// Each password character becomes one asterisk, so abc shows as ***. A null password
			// and a null user both print as empty.
			string maskedPassword = password == null ? string.Empty : new string('*', password.Length);
			string user = userName ?? string.Empty;
			return Global.GetString(GetType(), "Login: user={0}, pwd={1}", user, maskedPassword);
		}

		[TypeConverter(typeof(SmtpAuthenticationMethodConverter))]
		[Description("The authentication method used to login to the server.")]
		[DisplayName("Method")]
		[DefaultValue(AuthenticationMethod.None)]
		[PropertyOrder(1)]
		public AuthenticationMethod AuthenticationMethod
		{
			get
			{
				return authenticationMethod;
			}
			set
			{
				authenticationMethod = value;
			}
		}

		[PropertyOrder(2)]
		[Description("The user name.")]
		[DisplayName("User Name")]
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}

		[PasswordPropertyText(true)]
		[Description("The password.")]
		[PropertyOrder(3)]
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		public object Clone()
		{
			// Copies the three settings by assignment into a new instance.
			SmtpServerAuthentication clone = new SmtpServerAuthentication();
			clone.UserName = UserName;
			clone.Password = Password;
			clone.AuthenticationMethod = AuthenticationMethod;
			return clone;
		}
	}
}
