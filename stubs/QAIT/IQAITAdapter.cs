// Stand-in for the QAIT launcher SDK: what the launcher calls on an adapter, and what it hands in.
using System;

namespace QAITBase
{
    public interface IQAITAdapter
    {
        Guid GetAdaptorGUID();
        string Describe();
        ExecuteResult Execute(IParams launchParams);
    }

    public interface IParams
    {
        string ProgramOrService();
        bool BoulderFileValid();
        string Boulderfile();
    }

    public enum ExecuteResult
    {
        eExternalOK,
        eExternalFailed
    }

    public enum LicenseOptions
    {
        eAlwaysLicensed
    }
}
