/*
 * Copies values out of LitJson JsonData into caller fields by ref and leaves the field unchanged
 * whenever the key is missing, so preset defaults survive. Simple types are read with JsonData's
 * explicit casts; custom types implement IToConfig and fill themselves from the data they are
 * given.
 */
using System.Collections.Generic;
using LitJson;

namespace PrireLor.Common
{
    /// <summary>
    /// 安全转换Json
    /// </summary>
    public static class ConfigTool
    {
        #region 基础类型

        /// <summary>
        /// 转换Int
        /// </summary>
        public static void Safe2Value(JsonData data, string key, ref int val)
        {
            if (data.ContainsKey(key))
            {
                val = (int) data[key];
            }
        }

        /// <summary>
        /// 转换IntList
        /// </summary>
        public static void Safe2Value(JsonData data, string key, ref List<int> val)
        {
            if (data.ContainsKey(key))
            {
                var arr = data[key];
                // The field is replaced with a new list rather than appended to, and each element
                // is cast to int.
                val = new List<int>();
                for (int i = 0; i < arr.Count; i++)
                {
                    val.Add((int) arr[i]);
                }
            }
        }

        /// <summary>
        /// 转换bool
        /// </summary>
        public static void Safe2Value(JsonData data, string key, ref bool val)
        {
            if (data.ContainsKey(key))
            {
                val = (bool) data[key];
            }
        }

        /// <summary>
        /// 转换Str
        /// </summary>
        public static void Safe2Value(JsonData data, string key, ref string val)
        {
            if (data.ContainsKey(key))
            {
                val = (string) data[key];
            }
        }

        /// <summary>
        /// 转换double
        /// </summary>
        public static void Safe2Value(JsonData data, string key, ref double val)
        {
            if (data.ContainsKey(key))
            {
                val = (double) data[key];
            }
        }

        #endregion

        #region 自定义类转换

        public static void Safe2Value<T>(JsonData data, string key, ref T val) where T : IToConfig, new()
        {
            if (data.ContainsKey(key))
            {
                val = new T();
                val.ToConfig(data[key]);
            }
        }

        public static void Safe2Value<T>(JsonData data, string key, ref List<T> val) where T : IToConfig, new()
        {
            // A null key means data itself is the array. Example: key "items" with
            // {"items":[{...},{...}]} yields a list of two items, each filled by ToConfig from its
            // own element.
            if (key != null)
            {
                if (data.ContainsKey(key))
                {
                    data = data[key];
                }
                else
                {
                    return;
                }
            }

            // Elements keep the JSON order, and an empty array gives an empty list rather than
            // leaving val untouched.
            val = new List<T>();
            for (int i = 0; i < data.Count; i++)
            {
                T item = new T();
                item.ToConfig(data[i]);
                val.Add(item);
            }
        }

        public static void Safe2Value<T>(JsonData data, string key, ref T[] val) where T : IToConfig, new()
        {
            // Key handling matches the list overload: a null key reads data as the array, and a
            // missing key leaves val unchanged.
            if (key != null)
            {
                if (data.ContainsKey(key))
                {
                    data = data[key];
                }
                else
                {
                    return;
                }
            }

            // The array is sized from the JSON count up front, so index i maps directly to element
            // i.
            val = new T[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                T item = new T();
                item.ToConfig(data[i]);
                val[i] = item;
            }
        }

        #endregion
    }
}
