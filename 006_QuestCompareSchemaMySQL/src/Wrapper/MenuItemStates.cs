/*
 * Holds the wanted Enabled and Down values for one toolbar or menu button. SchemaCompareForm seeds
 * an instance from the button, overrides some values, and then copies only the values that differ
 * back onto the button. Each setter stores a value only when it differs from the current one.
 */
namespace Quest.Compare.Schema.MySQL.Wrapper
{
    /// <summary>
    /// Служебный класс для переключения состояния пунктов меню на Idle (не синхронных) 
    /// </summary>
    public class MenuItemStates
    {
        private bool m_Enabled;

        private bool m_Down;

        public MenuItemStates( )
        {
        }

        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                }
            }
        }

        public bool Down
        {
            get { return m_Down; }
            set
            {
                if (m_Down != value) 
                {
                    m_Down = value;
                }
            }
        }
    }
}
