/*
 * Attaches provider metadata to a field, exposed through read-only properties once the attribute
 * is read by reflection. The constructor turns an optional creator type into a live instance once.
 * Later, CreateConnectParamsFromMediator hands a mediator to that instance to build connection
 * parameters.
 */
using System;

using static Quest.DataCompare.PL.Factory;

namespace Quest.DataCompare.PL
{
	/// <summary>
	/// Маркер для добавления информации о поставщиках
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ServerInfoAttribute : Attribute
	{
		public ServerInfoAttribute(string toadProviderName, Type connectParamsCreator, 
            string assemblyName, string serverClassName, int iconIndex, string title, bool supportsSynchronization, bool showSyncOptions)
		{
            this.ToadProviderName = toadProviderName;
            // Activator.CreateInstance needs a public parameterless constructor, and the cast
            // throws InvalidCastException unless the type is a ConnectParamsFromConnectMediator; a
            // null type leaves no creator.
            this.m_connectParamsCreator = connectParamsCreator == null ? null : (ConnectParamsFromConnectMediator)Activator.CreateInstance(connectParamsCreator);
            this.AssemblyName = assemblyName;
            this.ServerClassName = serverClassName;
            this.IconIndex = iconIndex;
            this.Title = title;
			this.SupportsSynchronization = supportsSynchronization;
			this.ShowSyncOptions = showSyncOptions;
        }

        public string ToadProviderName {get; private set;}
        private ConnectParamsFromConnectMediator m_connectParamsCreator;

        public ConnectParams CreateConnectParamsFromMediator(Quest.Toad.Db.IConnectMediator conMed)
        {
            // Without a creator the result is null, so callers must handle a missing
            // connection-parameter object.
            if(m_connectParamsCreator == null)
                return null;
            else
                return m_connectParamsCreator.CreateConnectParams(conMed);
        }

        public string AssemblyName { get; private set; }
        public string ServerClassName { get; private set; }
		public int IconIndex { get; private set; }
		public string Title { get; private set; }

		public bool SupportsSynchronization { get; private set; }

		public bool ShowSyncOptions { get; private set; }	
	}//class ServerInfo
}
