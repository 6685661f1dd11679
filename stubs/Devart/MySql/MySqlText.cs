// Stand-in for Devart dotConnect for MySQL: a text value of the server.
namespace Devart.Data.MySql
{
    public class MySqlText
    {
        private readonly string m_sValue;

        public MySqlText(string value)
        {
            m_sValue = value;
        }

        public override string ToString()
        {
            return m_sValue;
        }
    }
}
