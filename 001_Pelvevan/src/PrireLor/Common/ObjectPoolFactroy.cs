/*
 * Keeps every object it creates in one list and leaves reuse policy to subscribers: OnIfSpawn
 * picks a pooled object that may be reused, OnSpawning builds a new one, and the other events
 * report reuse, removal and clearing. The pool never marks objects busy or free itself, so that
 * state must live in the objects or in the handlers.
 */
using System;
using System.Collections.Generic;

namespace PrireLor.Common
{
	/// <summary>
	/// 对象池模板
	/// </summary>
	public class ObjectPoolFactroy<T>
	{
        private List<T> Pools = new List<T>();

        ~ObjectPoolFactroy()
        {
            Pools = null;
            OnIfSpawn = null;
            OnSpawning = null;
            OnCycleSpawning = null;
            OnRemoveing = null;
            OnClearAll = null;
        }

        /// <summary>
        /// 判断是否被其他对象占用
        /// </summary>
        public event Func<T, bool> OnIfSpawn;

        /// <summary>
        /// 生成一个对象
        /// </summary>
        public event Func<T> OnSpawning;

        /// <summary>
        /// 被取出的对象
        /// </summary>
        public event Action<T> OnCycleSpawning;

        /// <summary>
        /// 被移除的对象
        /// </summary>
        public event Action<T> OnRemoveing;

        /// <summary>
        /// 清除的对象
        /// </summary>
        public event Action<List<T>> OnClearAll;

        /// <summary>
        /// 取出对象
        /// </summary>
        /// <returns></returns>
        public T SpawnObject()
        {
            // Find returns the first element for which OnIfSpawn is true; with no subscriber
            // nothing matches, so a new object is always made.
            T result = Pools.Find((x) =>
            {
                return OnIfSpawn != null && OnIfSpawn.Invoke(x);
            });

            if (result != null) //从现有的池子找
            {
                OnCycleSpawning?.Invoke(result);
            }
            else //从新创建一个
            {
                if (OnSpawning != null)
                {
                    result = OnSpawning.Invoke();
                }

                // The new object joins the pool even though it is being handed out right now.
                Pools.Add(result);
            }

            return result;
        }

        /// <summary>
        /// 移除对象
        /// </summary>
        /// <param name="obj"></param>
        public void RemoveObject(T obj)
        {
            // The object stays in Pools; only OnRemoveing runs, and only for an object that is
            // already in the pool.
            if (Pools.Find((x) => { return x.Equals(obj); }) != null)
            {
                OnRemoveing?.Invoke(obj);
            }
        }

        /// <summary>
        /// 清除对象池
        /// </summary>
        public virtual void ClearPools()
        {
            // Handlers get the live list, which is emptied right after they return.
            OnClearAll?.Invoke(Pools);
            Pools.Clear();
        }

        /// <summary>
        /// 获取池子
        /// </summary>
        /// <returns></returns>
        public List<T> GetPool()
        {
            return Pools;
        }
    }
}
