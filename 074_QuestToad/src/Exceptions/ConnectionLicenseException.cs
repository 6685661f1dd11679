using System;
using Quest.Toad.Exceptions;

namespace Quest.Toad.Exceptions
{
	/// <summary>
	/// Exception that is thrown when user has too many connections
	/// </summary>
	public sealed class ConnectionLicenseException : BaseException
	{
	    /// <summary>
	    /// The field defaults to true, though the constructor always overwrites it.
	    /// </summary>
	    private bool upgradeServer = true;

	    public bool UpgradeServer
	    {
	        get { return upgradeServer; }
	        set { upgradeServer = value; }
	    }

	    public ConnectionLicenseException(bool upgradeServer)
		{
		    this.upgradeServer = upgradeServer;
		}
    }
}
