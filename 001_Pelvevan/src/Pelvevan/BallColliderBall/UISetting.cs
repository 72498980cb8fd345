/*
 * Settings panel. On Start it clears the settings reminder flag and hooks the buttons, toggles and
 * name field. It then shows the stored shake, sound and music states and the flag sprite for the
 * stored country. Each toggle handler swaps the toggle's two images and writes the player-prefs
 * value only when it differs; the music handler also starts or stops the hall music. Choosing a
 * country opens the state panel, whose close callback refreshes the flag sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class UISetting : UIAnimatorBase
    {
        private BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key)
            .ballGameManage;
        /// <summary>
        /// Hands the serialized object to the base class as its animated target.
        /// </summary>
        public override GameObject animValidObj => _animValidObj;
        
        public override UiAnimatorTypeEnum uiAnimatorTypeEnum => UiAnimatorTypeEnum.SmallToLarge;
        
        
        [SerializeField]
        private Button closeBtn;//关闭按钮
      
        [SerializeField]
        private Toggle shockToggle;//震动开关
        
        [SerializeField]
        private Toggle musicToggle;//音乐开关
        
        [SerializeField]
        private Toggle soundToggle;//音效开关

        [SerializeField] 
        private Button alterCountryBtn;//更改国家按钮

        [SerializeField] 
        private InputField alterNameInputField;//更改名字
        
        [SerializeField]
        private GameObject _animValidObj;
        

        void Start()
        {
            ballGameManage.playerPrefsManage.isShowSettingRemindMake = false;
            
            InitBtn();
            // Listeners are added before UpdateSetting assigns isOn, so any assignment that
            // changes a value also fires its handler.
            InitToggle();
            
            
            InitInputField();

            UpdateSetting();
            
            UpdateAlterCountryBtnImage();
        }

        private void InitInputField()
        {
            alterNameInputField.text = ballGameManage.playerPrefsManage.nowSelfName;
            alterNameInputField.onEndEdit.AddListener(OnInputField);
        }

        private void OnInputField(string name)
        {
            // An empty edit keeps the stored name.
            if (name == "") return;
            ballGameManage.playerPrefsManage.nowSelfName = name;
        }

        private void UpdateSetting()
        {
            var isOnShake = ballGameManage.playerPrefsManage.isOnShake;
            shockToggle.isOn = isOnShake;
            // The handler is called directly because assigning an unchanged isOn fires no change
            // event; the handler's equality check then skips the write.
            OnShockToggle(isOnShake);
            
            var _sound = ballGameManage.playerPrefsManage.isOnSound;
            soundToggle.isOn = _sound;
            OnSoundToggle(_sound);

            var _music = ballGameManage.playerPrefsManage.isOnBgm;
            musicToggle.isOn = _music;
            OnMusicToggle(_music);
        }

        private void UpdateImage(Toggle toggle, bool isOn)
        {
            var _images = toggle.GetComponentsInChildren<Image>();
            // The toggle must hold at least two Images in hierarchy order: index 0 shows when off
            // and index 1 when on.
            _images[0].enabled = !isOn;
            _images[1].enabled = isOn;
        }

        private void InitToggle()
        {
            shockToggle.onValueChanged.AddListener(OnShockToggle);
            musicToggle.onValueChanged.AddListener(OnMusicToggle);
            soundToggle.onValueChanged.AddListener(OnSoundToggle);
        }
        
        private void OnShockToggle(bool isOn)
        {
            UpdateImage(shockToggle, isOn);
            // The early return keeps an unchanged value from being written again.
            if(ballGameManage.playerPrefsManage.isOnShake == isOn) return;
            ballGameManage.playerPrefsManage.isOnShake = isOn;
        }

        private void OnSoundToggle(bool isOn)
        {
            UpdateImage(soundToggle, isOn);
            if(ballGameManage.playerPrefsManage.isOnSound == isOn) return;
            ballGameManage.playerPrefsManage.isOnSound = isOn;
        }
        
        private void OnMusicToggle(bool isOn)
        {
            UpdateImage(musicToggle, isOn);
            // For music the early return also stops the startup call from restarting or stopping
            // music that already matches.
            if(ballGameManage.playerPrefsManage.isOnBgm == isOn) return;
            ballGameManage.playerPrefsManage.isOnBgm = isOn;

            if (isOn)
            {
                ballGameManage.audioSourceManage.PlayBgm(BallAudioSourceManage.AudioBgmEnum.hall);
            }
            else
            {
                ballGameManage.audioSourceManage.StopBgm();
            }
        }

        private void InitBtn()
        {
            closeBtn.onClick.AddListener(OnClose);
            alterCountryBtn.onClick.AddListener(OnAlterCountryBtn);
        }

        /// <summary>
        /// 更新国家
        /// </summary>
        private void UpdateAlterCountryBtnImage()
        {
            
            // The stored state ID selects the sprite.
            var _sprite = ballGameManage.stateData.GetStateSprite(ballGameManage.playerPrefsManage.stateID);
            
            alterCountryBtn.GetComponent<Image>().sprite = _sprite;
        }

        private void OnAlterCountryBtn()
        {
            var uiState = ballGameManage.CreateUIPanel<UIState>(BallConst.UIState, true);
            // The refresh runs when the state panel closes, after a new country may have been
            // picked.
            uiState.OnCloseCall = () =>
            {
                UpdateAlterCountryBtnImage();
            };
        }

        private void OnClose()
        {
            Close();
        }

    }
}
