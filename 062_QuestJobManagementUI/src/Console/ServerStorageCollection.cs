/*
 * Keeps a list of ServerStorage entries, each pairing a server with a scheduler Resource, in step
 * with the resources of the SchedulerStorage given to the constructor. Add and Remove change both
 * the list and the scheduler's resource storage, then raise CollectionChanged. The indexers and
 * GetStorageByResurceId find an entry by server name, resource or numeric id, and return null when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;

namespace Quest.JobManagement.UI.Console
{
    public class ServerStorageCollection : List<ServerStorage>
    {
        /// <summary>
        /// Scheduler whose Resources are added to and removed from together with this list.
        /// </summary>
        private SchedulerStorage m_storage;

        public ServerStorageCollection( SchedulerStorage storage )
        {
            m_storage = storage;
        }


        /// <summary>
        /// Returns the first entry whose server name equals the given one, ignoring case; a null
        /// server gives null.
        /// </summary>
        public ServerStorage this[IServer server]
        {
            get
            {
                if (server == null)
                    return null;

                foreach( ServerStorage ss in this )
                {
                    if( String.Compare( ss.Server.Name, server.Name, true ) == 0 ){
                        return ss;
                    }
                }

                return null;
            }
        }

        public ServerStorage this[ Resource resource ]
        {
            get
            {
                if ( resource == null )
                    return null;

                foreach ( ServerStorage ss in this )
                {
                    if ( ss.Resource.Id == resource.Id )
                    {
                        return ss;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Next free resource id is the largest current id plus one, so ids 0 and 3 give 4, and an
        /// empty list gives 0.
        /// </summary>
        public int LastResourceId
        {
            get
            {
                int id = -1;

                foreach( ServerStorage ss in this )
                {
                    if ((int)ss.Resource.Id > id )
                    {
                        id = (int)ss.Resource.Id;
                    }
                }

                return id + 1;
            }
        }

        public int Add( IServer server )
        {
            int resID = -1;

            // Because lookup is by name, a server whose name matches an existing entry in any case
            // reuses that entry's id and raises no event.
            ServerStorage ss = this[server];

            if ( ss == null )
            {
                Resource resource = new Resource( LastResourceId, String.Empty );

                // The server object itself is kept on the resource under the "Tag" custom field.
                resource.CustomFields["Tag"] = server;

                ((ResourceStorageBase)m_storage.Resources).Add( resource );

                ss = new ServerStorage( server, resource );

                base.Add( ss );

                if ( CollectionChanged != null )
                    CollectionChanged(this, EventArgs.Empty);

                resID = (int)ss.Resource.Id;
            }
            else
                resID = (int)ss.Resource.Id;

            return resID;
        }


        /// <summary>
        /// Takes the resource out of the scheduler before the entry leaves the list, then raises
        /// CollectionChanged.
        /// </summary>
        public void Remove( ServerStorage ss )
        {
            ((ResourceStorageBase)m_storage.Resources).Remove(ss.Resource);

            base.Remove(ss);

            if (CollectionChanged != null)
                CollectionChanged(this, EventArgs.Empty);
        }

        public ServerStorage GetStorageByResurceId( int resourceId )
        {
            foreach( ServerStorage ss in this )
            {
                if ((int)ss.Resource.Id == resourceId)
                    return ss;
            }
            return null;
        }

        public event EventHandler CollectionChanged;
    }
}
