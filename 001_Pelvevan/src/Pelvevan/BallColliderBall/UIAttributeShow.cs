/*
 * Shows the player's skin bonuses as a row of icons. Each nonzero gold, force, speed and
 * stabilization addition fills the next free slot in images, in that order, and zero bonuses take
 * no slot. Gold is labelled as a percentage and the others as plain numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PrireLor.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
	public class UIAttributeShow : UIBase
	{
        [SerializeField]
        private Sprite goldSprite;
        [SerializeField]
        private Sprite forceSprite;
        [SerializeField]
        private Sprite speedSprite;
        [SerializeField]
        private Sprite stabilizatSprite;

        [SerializeField]
        private List<Image> images;

        private BallGameManage ballGameManage
        {
            get
            {
                return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
            }
        }

        private void Start()
        {
            var dataSystem = ballGameManage.ballPlayerInput.dataSystem;
            // Example: gold 0, force 5, speed 0, stabilization 2 puts force "+5" in slot 0 and
            // stabilization "+2" in slot 1. images needs as many entries as there are nonzero
            // bonuses, up to four.
            var slotIndex = 0;

            if (dataSystem.skinGoldAddition != 0)
            {
                SetImage(slotIndex, goldSprite, $"+{dataSystem.skinGoldAddition}%");
                slotIndex++;
            }
            if (dataSystem.skinForceAddition != 0)
            {
                SetImage(slotIndex, forceSprite, $"+{dataSystem.skinForceAddition}");
                slotIndex++;
            }
            if (dataSystem.skinSpeedAddition != 0)
            {
                SetImage(slotIndex, speedSprite, $"+{dataSystem.skinSpeedAddition}");
                slotIndex++;
            }
            if (dataSystem.skinStabilizationAddition != 0)
            {
                SetImage(slotIndex, stabilizatSprite, $"+{dataSystem.skinStabilizationAddition}");
            }
        }

        /// <summary>
        /// GetComponentsInChildren lists the slot's own Image first, so [1] is the first nested
        /// Image and receives the icon. The slot Image itself is left unchanged.
        /// </summary>
        private void SetImage(int index, Sprite sprite, string additionText)
        {
            var go = images[index].gameObject;

            var image = go.GetComponentsInChildren<Image>(true)[1];
            var text = go.GetComponentInChildren<Text>(true);

            image.sprite = sprite;
            text.text = additionText;

            go.SetActive(true);
        }
    }
}
