/*
 * Opens panels from prefab paths through the game's Assets, under the scene's Canvas, ordered by
 * UIType (a higher type sits above), and closes them: OnClose, OnCloseCall, then the panel is
 * destroyed. With onlyOne, a path that is already open answers the open panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XAsset;

namespace PrireLor.UI
{
    public class UIMgr
    {
        Assets assets;
        List<UIBase> uiList = new List<UIBase>();

        public UIMgr(Assets assets)
        {
            this.assets = assets;
        }

        public UIBase CreateUIByPath(string path, bool onlyOne = true)
        {
            if (onlyOne)
            {
                var open = GetUIByPath(path);
                if (open != null)
                {
                    return open;
                }
            }

            var prefab = assets.Load<GameObject>(path).asset as GameObject;
            if (prefab == null)
            {
                XDebug.LogError("UI no exists:" + path);
                return null;
            }

            var canvas = GameObject.Find("Canvas");
            var go = Object.Instantiate(prefab, canvas == null ? null : canvas.transform);
            var ui = go.GetComponent<UIBase>();
            if (ui == null)
            {
                XDebug.LogError("UI has no UIBase:" + path);
                Object.Destroy(go);
                return null;
            }

            ui.uiMgr = this;
            ui.path = path;
            uiList.Add(ui);
            Sort();
            return ui;
        }

        public UIBase GetUIByPath(string path)
        {
            uiList.RemoveAll(ui => ui == null);
            return uiList.Find(ui => ui.path == path);
        }

        internal void Close(UIBase ui)
        {
            if (!uiList.Remove(ui))
            {
                return;
            }

            ui.OnClose();
            if (ui.OnCloseCall != null)
            {
                ui.OnCloseCall();
            }
            Object.Destroy(ui.gameObject);
        }

        /// <summary>
        /// Closes every open panel, also those that their close calls open; immediately destroys them without their close calls, as when the game is left.
        /// </summary>
        public void CloseAll(bool immediately)
        {
            while (uiList.Count > 0)
            {
                var ui = uiList[0];
                if (ui == null || immediately)
                {
                    uiList.RemoveAt(0);
                    if (ui != null)
                    {
                        Object.Destroy(ui.gameObject);
                    }
                }
                else
                {
                    Close(ui);
                }
            }
        }

        void Sort()
        {
            uiList.RemoveAll(ui => ui == null);
            foreach (var ui in uiList.OrderBy(ui => (int)ui.UIType))
            {
                ui.transform.SetAsLastSibling();
            }
        }
    }
}
