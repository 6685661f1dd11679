using System;

namespace Evaluant.Calculator
{
    /// <summary>
    /// Summary description for FunctionArgs.
    /// Définit le jeu de paramètres et le résultat d'une fonction.
    /// </summary>
    public class FunctionArgs : EventArgs
    {
        /// <summary>
        /// Null until a handler sets it.
        /// </summary>
        private Object result; //Résultat

        /// <summary>
        /// Return the result of the evaluated function.
        /// Resulat de la fonction. Utilisé pour renvoyer la valeur d'une fonction évaluée par le
        /// script.
        /// </summary>
        public Object Result
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }

        /// <summary>
        /// Starts as an empty array, so it is never null unless null is assigned.
        /// </summary>
        private Object[] parameters = new Object[0];
        /// <summary>
        /// Parameters are evaluated in the script.
        /// Les valeurs des paramètres sont évaluées par le script.
        /// </summary>
        public Object[] Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }
    }
}
