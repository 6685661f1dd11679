/*
 * Holds the list of configured servers and moves them to and from the module settings. Save turns
 * each server into a six-slot row (name, save-password flag, login, domain, encrypted password,
 * use-current-credentials flag) and stores the whole array; Load rebuilds servers from those rows
 * through the factory. The string indexer finds a server by name, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Quest.JobManagement.Factory;

namespace Quest.JobManagement.UI.Plugin
{
    public class STServerCol : List<ISTServer> ,ISTServerCol
    {
        public IList List
        {
            get { return (IList)this; }
        }

        /// <summary>
        /// Returns the first server whose name matches ignoring case, or null when none does.
        /// </summary>
        public ISTServer this[string strName]
        {
            get
            {
                ISTServer d = null;
                foreach (ISTServer t in this)
                {
                    if (string.Compare(t.Name, strName, true) == 0)
                    {
                        d = t;
                        break;
                    }
                }
                return d;
            }
        }

        public virtual void Save()
        {
            int count = List.Count;
            object[][] toStore = new object[count][];

            for (int i = 0; i < Count; i++)
            {
                ISTServer ts = this[i];
                if (null != ts)
                {
                    toStore[i] = new object[6];
                    toStore[i][0] = ts.Name;
                    toStore[i][1] = ts.IsSavePwd;
                    // Login, domain and password are stored only when saving the password is
                    // turned on; otherwise empty strings take their slots.
                    toStore[i][2] = ts.IsSavePwd ? ts.Login : string.Empty;
                    toStore[i][3] = ts.IsSavePwd ? ts.Domain : string.Empty;
                    toStore[i][4] = ts.IsSavePwd ? Quest.Toad.Util.Encryption.Encrypt(ts.Password) : string.Empty;
                    toStore[i][5] = ts.UseCurrentCrd;
                }
            }
            STSettings.Instance.ServerNames = toStore;
        }

        /// <summary>
        /// Clears the list first, so calling it twice does not duplicate servers.
        /// </summary>
        public virtual void Load()
        {
            this.List.Clear();
            object[][] loaded = STSettings.Instance.ServerNames;
                
            for (int i = 0; i < loaded.Length; i++)
            {
                ISTServer ts = JMFactory.Factory.STServerCreate((string)loaded[i][0]);
                ts.Title = ts.Name;
                ts.IsSavePwd = (bool)loaded[i][1];//bIsSavePwd
                if (ts.IsSavePwd)
                {
                    ts.Login = (string)loaded[i][2];
                    ts.Domain = (string)loaded[i][3];
                    // The password is decrypted only when the row says it was saved; otherwise the
                    // new server keeps the factory's credentials.
                    ts.Password = Quest.Toad.Util.Encryption.Decrypt((string)loaded[i][4]);
                }
                ts.UseCurrentCrd = (bool)loaded[i][5]; //bUseCurrentCredetntial
                this.Add(ts);
            }
            // Adds the local machine when no loaded row names it, so a first run with empty
            // settings yields one server.
            if (null == this[System.Environment.MachineName])
            {
                ISTServer local = JMFactory.Factory.STServerCreate(System.Environment.MachineName);
                this.Add(local);
            }
        }
    }
}
