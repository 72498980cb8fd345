/*
 * Register adds one FixShader component to a GameObject, only while InEditor is true and only if
 * the object has none yet.
 */
using UnityEngine;

namespace PrireLor.Common
{
    public class FixShader : MonoBehaviour
    {
        private static bool InEditor = false;

        public static void Register(GameObject go)
        {
            if (InEditor)
            {
                if (go.GetComponent<FixShader>() == null)
                {
                    go.AddComponent<FixShader>();
                }
            }
        }
    }
}
