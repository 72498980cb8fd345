/*
 * Gives Unity code access to Android device queries through a singleton component that is created
 * lazily. Each Java handle is built on first use and cached in a field, so later calls reuse the
 * same objects. The operator query also passes the current activity, which is read through the
 * Unity player class.
 */
using UnityEngine;

namespace PrireLor.SDK
{
    public class MIBERIX : MonoBehaviour
    {
        static MIBERIX _ins;
        public static MIBERIX Ins
        {
            get
            {
                // When no instance exists, a new GameObject is created; DontDestroyOnLoad keeps it
                // across scene loads, so one component serves every later call.
                if (_ins == null)
                {
                    GameObject go = new GameObject(nameof(MIBERIX));
                    DontDestroyOnLoad(go);
                    _ins = go.AddComponent<MIBERIX>();
                }
                return _ins;
            }
        }


        private UnityEngine.AndroidJavaClass m_UnityPlayer;
        private UnityEngine.AndroidJavaClass UnityPlayer
        {
            get
            {
                if (m_UnityPlayer == null)
                {
                    m_UnityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }
                return m_UnityPlayer;
            }

        }

        private AndroidJavaObject m_CurrentActivity;
        private AndroidJavaObject CurrentActivity
        {
            get
            {
                if (m_CurrentActivity == null)
                {
                    // Read once and cached, so later calls keep returning this activity reference.
                    m_CurrentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                }
                return m_CurrentActivity;
            }

        }
        private AndroidJavaObject m_vigorTools;

        private AndroidJavaObject VigorTools
        {
            get
            {
                if (m_vigorTools == null)
                {
                    // Constructed with no arguments and cached, so both queries call the same Java
                    // instance.
                    m_vigorTools = new AndroidJavaObject("cn.unity.vigorutils.VigorTools");
                }
                return m_vigorTools;
            }

        }

        public string GetPhoneBrand()
        {
            // Returns the string from the Java method as it is, with no conversion on the C# side.
            return VigorTools.Call<string>("getPhoneBrandAndroid");
        }

        /// <summary>
        /// 获取运营商
        /// </summary>
        public string GetOperators()
        {
            return VigorTools.Call<string>("getPhoneOperatorsAndroid", CurrentActivity);
        }
    }
}
