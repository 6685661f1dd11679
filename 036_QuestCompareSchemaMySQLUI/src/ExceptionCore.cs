/*
 * Shows an exception and its whole chain of inner exceptions to the user in an error message box.
 * The box caption and the text used for a null exception are loaded from resources when the class
 * is initialized, and the private constructor leaves the static members as the only way to use the
 * type.
 */
using System;
using System.Windows.Forms;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Класс-исключение ядра
    /// </summary>
    public class ExceptionCore : Exception
    {
        /// <summary>
        /// Конструктор протокольного исключения ядра
        /// </summary>
        /// <param name="message">Пояснительное сообщение</param>
        /// <param name="inner"> Вложенное сообщение</param>
        private ExceptionCore(string
            message, Exception
                inner)
            : base(message, inner)
        {
        }

        public static readonly string My_UI_ExceptionCore_Unlinked =
            ResourceLoader.GetResString("My_UI_ExceptionCore_Unlinked");
        public static readonly string My_UI_ExceptionCore_Error =
            ResourceLoader.GetResString("My_UI_ExceptionCore_Error");
        /// <summary>
        /// Акцептор протокольного исключения ядра
        /// </summary>
        /// <param name = "e" > Протокольное исключение ядра </param>
        public static void SendException(Exception e)
        {
            string strMessage;
            if (e == null)
            {
                strMessage = My_UI_ExceptionCore_Unlinked;
            }
            else
            {
                // Each level adds its message and source, each followed by the same separator; for
                // an exception with one inner exception the text holds four parts: outer message,
                // outer source, inner message, inner source.
                strMessage = e.Message + "\n\r" + e.Source + "\n\r";
                if (e.InnerException != null)
                {
                    Exception inner = e.InnerException;
                    do
                    {
                        strMessage = strMessage + inner.Message + "\n\r" + inner.Source + "\n\r";
                        inner = inner.InnerException;
                    } while (inner != null);
                }
            }
            // Passing null as the owner shows the box without a parent window.
            MessageBox.Show(null, strMessage, My_UI_ExceptionCore_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
