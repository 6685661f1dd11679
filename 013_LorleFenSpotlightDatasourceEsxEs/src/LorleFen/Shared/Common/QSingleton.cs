/*
 * Keeps one static T for each type argument: reference types get a new T, while value types keep
 * default(T).
 */
namespace LorleFen.Shared.Common
{
    public class QSingleton<T> where T : new()
    {
        private static readonly T instance = ((default(T) == null) ? new T() : default(T));

        public static T Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
