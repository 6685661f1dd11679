/*
 * Holds the details the service needs to open a session: Name, ConnectString, UserName, Password,
 * ConnectMode, HomeMode, OracleHome and the session ID. Each one is a serialized data member, and
 * the string fields start empty rather than null.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace Shared
{
    [DataContract]
    public class DorreNoSessionDetails : IDorreNoSessionDetails
    {
        string name = "";
        string connectString = "";
        /// <summary>
        /// Defaults to Guid.Empty; DorreNoDataContractBuilder.Build also sets it to Guid.Empty when
        /// copying from the interface.
        /// </summary>
        Guid sessionID;
        string oracleHome = "";
        string userName = "";
        string password = "";
        DorreNoSessionType connectMode;
        DorreNoHomeSelection homeMode;

        #region IDorreNoSessionDetails implementation

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public string ConnectString
        {
            get { return connectString; }
            set { connectString = value; }
        }

        [DataMember]
        public Guid SessionID
        {
            get 
            { 
                return sessionID; 
            }
            set
            {
                sessionID = value;
            }
        }

        [DataMember]
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        [DataMember]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        [DataMember]
        public DorreNoSessionType ConnectMode
        {
            get { return connectMode; }
            set { connectMode = value; }
        }

        [DataMember]
        public DorreNoHomeSelection HomeMode
        {
            get { return homeMode; }
            set { homeMode = value; }
        }

        [DataMember]
        public string OracleHome
        {
            get { return oracleHome; }
            set { oracleHome = value; }
        }
        #endregion
    }
}
