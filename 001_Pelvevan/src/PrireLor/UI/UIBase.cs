/*
 * A panel opened by UIMgr from its prefab path. Close hands the panel back to its UIMgr, which
 * calls OnClose, then OnCloseCall, and destroys the panel. UIType chooses the layer it sits in.
 */
using System;
using UnityEngine;

namespace PrireLor.UI
{
    public class UIBase : MonoBehaviour
    {
        /// <summary>
        /// Runs once the panel has closed.
        /// </summary>
        public Action OnCloseCall;

        internal UIMgr uiMgr;
        internal string path;

        public virtual UIType UIType
        {
            get { return UIType.WindowUI; }
        }

        public void Close()
        {
            if (uiMgr != null)
            {
                uiMgr.Close(this);
            }
            else
            {
                OnClose();
                Destroy(gameObject);
            }
        }

        public virtual void OnClose()
        {
        }
    }
}
