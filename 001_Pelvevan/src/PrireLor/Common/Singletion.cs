/*
 * Lazily creates a single instance of the derived type T on the first read of Instance and runs
 * its Init once, right after construction; later reads return the same object.
 */
using UnityEngine;

namespace PrireLor.Common
{
    /// <summary>
	/// 单例基类
	/// </summary>
    public abstract class Singletion<T> where T : Singletion<T>, new()
    {
        protected static T m_instance;
        public static T Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new T();
                    m_instance.Init();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// 初始化函数，构造后执行
        /// </summary>
        protected virtual void Init()
        {

        }
    }
}
