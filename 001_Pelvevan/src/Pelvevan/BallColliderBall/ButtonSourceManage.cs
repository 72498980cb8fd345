/*
 * Gives every Button and Toggle under this object, inactive ones included, the shared button
 * sound. This happens once in Start and again whenever UpdateBtnSource is called.
 */
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class ButtonSourceManage : MonoBehaviour
    {
        private BallAudioSourceManage audioSourceManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage.audioSourceManage;

        private void Start()
        {
            UpdateBtnSource();
        }

        public void UpdateBtnSource()
        {
            var buttons = GetComponentsInChildren<Button>(true);
            var toggles = GetComponentsInChildren<Toggle>(true);
            
            foreach (var button in buttons)
            {
                // Removing the listener before adding it keeps a repeat call from registering the
                // sound twice on the same control.
                button.onClick.RemoveListener(PlayBtnAudio);
                button.onClick.AddListener(PlayBtnAudio);
            }

            foreach (var toggle in toggles)
            {
                toggle.onValueChanged.RemoveListener(PlayToggleAudio);
                toggle.onValueChanged.AddListener(PlayToggleAudio);
            }
        }

        private void PlayBtnAudio()
        {
            audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.Button, false,".wav");
        }

        private void PlayToggleAudio(bool isOn)
        {
            // Only the switch to on plays, so changing the selection in a toggle group sounds once
            // and not again for the toggle that turns off.
            if (isOn)
            {
                audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.Button, false,".wav");
            }
        }
    }
}
