// Stand-in for Devart dotConnect for MySQL: the parameters of a command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Devart.Data.MySql
{
    public class MySqlParameterCollection : DbParameterCollection
    {
        private readonly List<MySqlParameter> m_list = new List<MySqlParameter>();

        /// <summary>
        /// Adds a parameter with its value.
        /// </summary>
        public MySqlParameter Add(string parameterName, object value)
        {
            MySqlParameter parameter = new MySqlParameter(parameterName, value);
            m_list.Add(parameter);
            return parameter;
        }

        public new MySqlParameter this[int index] { get { return m_list[index]; } set { m_list[index] = value; } }

        public new MySqlParameter this[string parameterName] { get { return m_list[IndexOf(parameterName)]; } set { m_list[IndexOf(parameterName)] = value; } }

        public override int Count { get { return m_list.Count; } }

        public override object SyncRoot { get { return ((ICollection)m_list).SyncRoot; } }

        public override int Add(object value)
        {
            m_list.Add((MySqlParameter)value);
            return m_list.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                Add(value);
        }

        public override void Clear()
        {
            m_list.Clear();
        }

        public override bool Contains(object value)
        {
            return m_list.Contains((MySqlParameter)value);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)m_list).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return m_list.IndexOf((MySqlParameter)value);
        }

        public override int IndexOf(string parameterName)
        {
            return m_list.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            m_list.Insert(index, (MySqlParameter)value);
        }

        public override void Remove(object value)
        {
            m_list.Remove((MySqlParameter)value);
        }

        public override void RemoveAt(int index)
        {
            m_list.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            m_list.RemoveAt(IndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return m_list[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return this[parameterName];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            m_list[index] = (MySqlParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            this[parameterName] = (MySqlParameter)value;
        }
    }
}
