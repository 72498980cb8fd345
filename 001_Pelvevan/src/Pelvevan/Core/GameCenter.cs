/*
 * Switches between games by loading each game's settings asset and main scene through the asset
 * loader, showing a persistent loading window in the meantime. SwitchGame ignores a request for
 * the game that is already current and otherwise starts a coroutine on the FenraTra singleton. The
 * coroutine frees the previous settings asset, loads and applies the new one, and swaps the asset
 * container. It then loads the scene from its bundle or directly by name, and finally hides the
 * loading window.
 */
using System.Collections;
using UnityEngine;
using PrireLor.Net;
using XAsset;
using Pelvevan.Main;
using PrireLor;

namespace Pelvevan.Core
{
    public class GameCenter
    {
        LoadWindow loadWin;
        Asset setasset;

        /// <summary>
        /// Null until the first successful switch; SwitchGame compares its GameName to skip
        /// reloading the same game.
        /// </summary>
        public GameSetting CurSetting { get; private set; }
        public Assets Assets { get; private set; }

        /// <summary>
        /// The window is instantiated once from Resources, parked far off-screen, kept across scene
        /// loads and hidden until a switch shows it.
        /// </summary>
        public GameCenter()
        {
            loadWin = Resources.Load<LoadWindow>("LoadWindow");
            loadWin = Object.Instantiate(loadWin);
            loadWin.transform.position = new Vector3(10000, 10000, 00);
            Object.DontDestroyOnLoad(loadWin);
            loadWin.SetActive(false);
        }

        public void Clear()
        {
        }
        public void OnUpdate()
        {
        }
        public void SwitchGame(string game)
        {
            if (CurSetting != null)
            {
                if (CurSetting.GameName == game)
                {
                    return;
                }
            }
            FenraTra.Instance.StartCoroutine(IESwitchGame(game));
        }
        IEnumerator IESwitchGame(string game)
        {
            if (setasset != null)
            {
                Assets.Clear(setasset);
                setasset = null;
            }
            var gamesettingpath = string.Format("Assets/Games/{0}/GameSetting.asset", game);
            Assets newAssets = Assets.Creat(game);
            Object.DontDestroyOnLoad(newAssets);
            setasset = newAssets.Load<GameSetting>(gamesettingpath);
            // A missing settings asset is only logged; CurSetting keeps whatever value it had
            // before.
            if (setasset.asset == null)
            {
                XDebug.LogError("NO GameSetting:" + game);
            }
            else
            {
                CurSetting = setasset.asset as GameSetting;
                CurSetting.GameName = game;
                CurSetting.Do();

                //展示Loading界面初始进度状态
                if (CurSetting.LoadingImge != null)
                {
                    loadWin.SetActive(true);
                    var pos = (CurSetting.ScreenOrientation == GameSetting.ScreenOrientationEx.Portrait) ? Vector2.zero : Vector2.zero;
                    loadWin.SetImgae(CurSetting.LoadingImge, pos);
                }
            }
            // Waits one frame after showing the loading window, then destroys the previous game's
            // container and adopts the new one.
            yield return null;
            if (Assets != null)
            {
                Assets.ClearAndDestroy();
                Assets = null;
            }
            Assets = newAssets;
            if (CurSetting == null) yield break;
            var scenepath = string.Format("Assets/Games/{0}/GameMain.unity", CurSetting.GameName);
            var scenebundle = newAssets.LoadBundleAsyncByAssetPath(scenepath);
            yield return new WaitForSeconds(0.5f);
            var name = string.Format("Games/{0}/GameMain", CurSetting.GameName);
            // Without a bundle, the scene is loaded synchronously by name. Otherwise the bundle
            // must finish loading before LoadSceneAsync can find the scene inside it.
            if (scenebundle == null)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(name);
            }
            else
            {
                while (!scenebundle.isDone)
                {
                    yield return null;
                }
                AsyncOperation aso = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
                // Together with the earlier half-second wait, a bundled scene keeps the loading
                // window up for at least one second.
                yield return new WaitForSeconds(0.5f);
                while (!aso.isDone)
                {
                    yield return null;
                }
            }
            // Waits for the end of the frame, so the new scene has rendered once before the window
            // hides.
            yield return new WaitForEndOfFrame();
            LoadGameOver();
        }
        public void LoadGameOver()
        {
            if (loadWin != null)
            {
                loadWin.SetActive(false);
            }
        }
    }
}
