using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// A message the synchronisation of a pair raises: the resource text of its id with the
    /// arguments (object names) filled in.
    /// </summary>
    public class CNSMSyncMessage : ICNSSyncMessage
    {
        private MySyncMsgId m_Id;
        private string m_sMessage;

        public CNSMSyncMessage(MySyncMsgId id, params string[] args)
        {
            m_Id = id;
            m_sMessage = string.Format(Settings.GetResString("SyncMessage_" + id), args);
        }

        public string Message
        {
            get { return m_sMessage; }
        }

        /// <summary>
        /// Errors stop the object's synchronisation, notes only tell what it does; the rest warn.
        /// </summary>
        public SyncMessageType Type
        {
            get
            {
                switch (m_Id)
                {
                    case MySyncMsgId.ErrorMsg:
                        return SyncMessageType.Error;
                    case MySyncMsgId.TableCreated:
                    case MySyncMsgId.Notice_RowFormat_Changed:
                        return SyncMessageType.Info;
                    default:
                        return SyncMessageType.Warning;
                }
            }
        }
    }
}
