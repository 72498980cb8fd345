/*
 * Shared values of the running program by key: the game mains register under their key, the
 * login stores the user's data under Define.UserDefineKey values. Get answers default(T) for an
 * unknown key.
 */
using System.Collections.Generic;

namespace PrireLor
{
    public class DataCenter
    {
        Dictionary<object, object> dataDic = new Dictionary<object, object>();

        public void Set(object key, object value)
        {
            dataDic[key] = value;
        }

        public T Get<T>(object key)
        {
            object value;
            if (dataDic.TryGetValue(key, out value) && value is T)
            {
                return (T)value;
            }
            return default(T);
        }

        public void Remove(object key)
        {
            dataDic.Remove(key);
        }
    }
}
