/*
 * Hands out one lazily made T for each closed generic type, created under a lock so that
 * concurrent first calls share it.
 */
namespace fenmeLia.VeldaTia.Common
{
    public static class Singleton<T> where T : new()
    {
        private static readonly object _lockMe = new object();
        private static T _instance;

        public static T Instance()
        {
            lock (_lockMe)
            {
                if (_instance == null) _instance = new T();
                return _instance;
            }
        }
    }
}
