/*
 * Loading screen that the game center shows during a switch; SetImgae swaps the displayed sprite
 * and SetActive shows or hides the whole object.
 */
using XAsset;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.Main
{
    public class LoadWindow : MonoBehaviour
    {
        public Image img_load;
        public Image[] points;
        public float dur = 0.3f;

        public void SetImgae(Sprite img, Vector2 localPosition)
        {
            img_load.sprite = img;
        }
        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
        }
    }
}
