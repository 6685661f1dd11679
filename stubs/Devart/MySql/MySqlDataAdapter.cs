// Stand-in for Devart dotConnect for MySQL: fills and updates tables through stand-in commands.
using System.Data;
using System.Data.Common;

namespace Devart.Data.MySql
{
    public class MySqlDataAdapter : DbDataAdapter
    {
        public MySqlDataAdapter()
        {
        }

        public MySqlDataAdapter(MySqlCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public new MySqlCommand SelectCommand { get { return (MySqlCommand)base.SelectCommand; } set { base.SelectCommand = value; } }

        public new MySqlCommand InsertCommand { get { return (MySqlCommand)base.InsertCommand; } set { base.InsertCommand = value; } }

        public new MySqlCommand UpdateCommand { get { return (MySqlCommand)base.UpdateCommand; } set { base.UpdateCommand = value; } }

        public new MySqlCommand DeleteCommand { get { return (MySqlCommand)base.DeleteCommand; } set { base.DeleteCommand = value; } }

        /// <summary>
        /// The event passes the base RowUpdatingEventArgs; Devart raises it with its own
        /// MySqlRowUpdatingEventArgs type.
        /// </summary>
        public event System.EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            if (RowUpdating != null)
                RowUpdating(this, value);
        }
    }
}
