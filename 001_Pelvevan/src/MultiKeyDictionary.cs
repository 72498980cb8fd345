/*
 * Dictionary of dictionaries whose indexer creates an empty inner dictionary for an unknown outer
 * key, so d[a][b] = v needs no setup.
 */
using System.Collections.Generic;

/// <summary>
/// 双层字典
/// </summary>
/// <typeparam name="T1"></typeparam>
/// <typeparam name="T2"></typeparam>
/// <typeparam name="T3"></typeparam>
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// 获取双层字典中的键值
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get 
        {
            // Even a read adds the missing outer key, so lookups grow the dictionary.
            if (!base.ContainsKey(key))
                base.Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> dictionary;
            base.TryGetValue(key, out dictionary);
            return dictionary;
        }
    }

    /// <summary>
    /// 多键
    /// </summary>
    /// <param name="key1"></param>
    /// <param name="key2"></param>
    /// <returns></returns>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        // This two-key check adds nothing; a missing outer key returns false.
        Dictionary<T2, T3> result;
        base.TryGetValue(key1, out result);
        if (result == null)
            return false;
        return result.ContainsKey(key2);
    }
}
