/*
 * Gives one shared instance per type T, created on first access.
 */
namespace Dornerix.Common
{
    /// <summary>
    /// 单例模板：每个类型一个共享实例
    /// </summary>
    public class SingleTemplate<T> where T : class, new()
    {
        private static readonly object locker = new object();
        private static T instance;

        public static T Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check stops
                // two threads that both saw null from creating two instances.
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                            instance = new T();
                    }
                }
                return instance;
            }
        }
    }
}
