namespace LorleFen.Shared.Common
{
	/// <summary>
	/// Allows the creation of a singleton class of any type.
	/// </summary>
	/// <typeparam name="T">The type of the required singleton object.</typeparam>
	public class QSingleton<T> where T : new()
	{
		static readonly T instance = new T();

        /// <summary>
        /// Gets the singleton for the type defined.
        /// </summary>
        public static T Instance
        {
            get
            {
                return (instance);
            }
        }
    } // End of QSingleton Class
} // End of Namespace
