/*
 * Per-game settings asset that the game center loads during a switch. Do applies the chosen
 * orientation to the screen, mapping Portrait to portrait and Landscape to landscape-left.
 * GameName is not serialized and is filled in at load time.
 */
using XAsset;
using UnityEngine;

namespace Pelvevan.Core
{
    [CreateAssetMenu(fileName = "GameSetting", menuName = "Pelvevan/GameSetting")]
    public class GameSetting : ScriptableObject
    {
        [System.NonSerialized]
        public string GameName;
        public ScreenOrientationEx ScreenOrientation;
        public Sprite LoadingImge;
        public void Do()
        {
            SetScreen(ScreenOrientation);
        }
        void SetScreen(ScreenOrientationEx soEx)
        {
            Screen.orientation = GetScreenOrientation();
        }
        private ScreenOrientation GetScreenOrientation()
        {
            switch (this.ScreenOrientation)
            {
                case ScreenOrientationEx.Portrait:
                    return UnityEngine.ScreenOrientation.Portrait;
                case ScreenOrientationEx.Landscape:
                    return UnityEngine.ScreenOrientation.LandscapeLeft;
                default:
                    return UnityEngine.ScreenOrientation.Unknown;
            }
        }
        /// <summary>
        /// Any value other than 1 or 3 maps to Unknown in GetScreenOrientation.
        /// </summary>
        public enum ScreenOrientationEx
        {
            Portrait = 1,
            Landscape = 3,
        }
    }
}
