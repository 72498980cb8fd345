/*
 * Gives a MonoBehaviour type T one shared instance: Instance reuses a component already in the
 * scene, or creates a GameObject named after T and adds one. Once any instance has been destroyed,
 * Instance returns null until another Awake resets the flag.
 */
using UnityEngine;

namespace PrireLor.Common
{
	/// <summary>
	/// MonoBehaviour 单例基类
	/// </summary>
	public abstract class MonoSingletion<T> : MonoBehaviour where T : MonoSingletion<T>
    {
        protected static T m_instance;
		static bool IsOnDestroy;
        public static T Instance
        {
            get
            {
                if (IsOnDestroy)
                {
                    return null;
                }

                if (m_instance == null)
                {
                    m_instance = FindObjectOfType<T>();
                    if (m_instance == null)
                    {
                        m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                        // Init runs only for an instance created here, not for one found in the
                        // scene.
                        m_instance.Init();
                    }
                }

                return m_instance;
            }
        }

        /// <summary>
        /// 初始化函数，构造后执行
        /// </summary>
        public virtual void Init()
        {

        }

        void Awake()
        {
            IsOnDestroy = false;
        }

		void OnDestroy()
		{
			IsOnDestroy = true;
            StopAllCoroutines();
        }
	}
}
