// Stand-in for Devart dotConnect for MySQL: a command parameter held in a MySql.Data parameter.
using System;
using System.Data;
using System.Data.Common;
using M = MySql.Data.MySqlClient;

namespace Devart.Data.MySql
{
    public class MySqlParameter : DbParameter
    {
        internal readonly M.MySqlParameter Inner = new M.MySqlParameter();
        private MySqlType m_type = MySqlType.VarChar;

        public MySqlParameter()
        {
        }

        public MySqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public MySqlParameter(string parameterName, MySqlType type, int size, ParameterDirection direction, bool isNullable,
            byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            ParameterName = parameterName;
            MySqlType = type;
            Size = size;
            Direction = direction;
            IsNullable = isNullable;
            Precision = precision;
            Scale = scale;
            SourceColumn = sourceColumn;
            SourceVersion = sourceVersion;
            Value = value;
        }

        /// <summary>
        /// The server type; the driver gets the type of the same name, or text.
        /// </summary>
        public MySqlType MySqlType
        {
            get { return m_type; }
            set
            {
                m_type = value;
                M.MySqlDbType dbType;
                // Types are matched by name, so MySqlType.Int finds no MySqlDbType (the driver's
                // name is Int32) and is sent as VarChar; Devart binds the server type itself.
                Inner.MySqlDbType = Enum.TryParse(value.ToString(), true, out dbType) ? dbType : M.MySqlDbType.VarChar;
            }
        }

        public override DbType DbType { get { return Inner.DbType; } set { Inner.DbType = value; } }

        public override ParameterDirection Direction { get { return Inner.Direction; } set { Inner.Direction = value; } }

        public override bool IsNullable { get { return Inner.IsNullable; } set { Inner.IsNullable = value; } }

        public override string ParameterName { get { return Inner.ParameterName; } set { Inner.ParameterName = value; } }

        public new byte Precision { get { return Inner.Precision; } set { Inner.Precision = value; } }

        public new byte Scale { get { return Inner.Scale; } set { Inner.Scale = value; } }

        public override int Size { get { return Inner.Size; } set { Inner.Size = value; } }

        public override string SourceColumn { get { return Inner.SourceColumn; } set { Inner.SourceColumn = value; } }

        public override bool SourceColumnNullMapping { get { return Inner.SourceColumnNullMapping; } set { Inner.SourceColumnNullMapping = value; } }

        public override DataRowVersion SourceVersion { get { return Inner.SourceVersion; } set { Inner.SourceVersion = value; } }

        public override object Value { get { return Inner.Value; } set { Inner.Value = value is MySqlText ? value.ToString() : value; } }

        public override void ResetDbType()
        {
            Inner.ResetDbType();
        }

        public override string ToString()
        {
            return ParameterName;
        }
    }
}
