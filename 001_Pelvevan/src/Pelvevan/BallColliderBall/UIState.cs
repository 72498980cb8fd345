/*
 * Country picker. Each region toggle fills a grid with that region's flag sprites and marks the
 * one matching the stored state ID. Clicking a flag moves the mark, saves that sprite's ID as the
 * new state and sends it through the rank connection. imageObjs holds the current grid so that a
 * region switch destroys it first, and oldImageObj tracks the marked flag across clicks.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Toggle = UnityEngine.UI.Toggle;

namespace Pelvevan.BallColliderBall
{
    public class UIState : UIAnimatorBase
    {
        private BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key)
                .ballGameManage;
        
        [SerializeField]
        private List<Button> closeBtns;
        
        [SerializeField]
        private GameObject selectRegionObj;

        [SerializeField]
        private Transform stateParentTran;

        [SerializeField]
        private GameObject stateImage;//国家图片预设体

        /// <summary>
        /// Rebuilt on each region switch, so it holds only the current region's flags.
        /// </summary>
        private List<GameObject> imageObjs = new List<GameObject>();

        /// <summary>
        /// The flag that currently shows the mark; null until a matching flag is built or clicked.
        /// </summary>
        private GameObject oldImageObj;

        private Toggle[] toggles;

        private string stateMarkImageName = "StateMarkImage";

        void Start()
        {
            InitBtn();

            InitToggle();
        }

        private void InitBtn()
        {
            foreach (var _btn in closeBtns)
            {
                _btn.onClick.AddListener(OnClose);
            }
        }

        private void InitToggle()
        {

            toggles = selectRegionObj.GetComponentsInChildren<Toggle>();

            foreach (var item in toggles)
            {
                item.onValueChanged.AddListener(
                    (bool isOn) =>
                    {
                        OnToggle(item, isOn);
                    });
                
                // Each toggle is run once at start so checkmarks and the grid match the initial
                // isOn states; the grid ends up showing the last toggle found that is on.
                OnToggle(item, item.isOn);
            }
        }

        private void OnToggle(Toggle toggle, bool isOn)
        {
            toggle.transform.Find("Background/Checkmark").gameObject.SetActive(isOn);

            // Turning a toggle off only hides its checkmark; the toggle that turns on rebuilds the
            // grid.
            if (!isOn)
            {
                return;
            }

            foreach (var _imageObj in imageObjs)
            {
                Destroy(_imageObj);
            }
            
            imageObjs.Clear();

            List<Sprite> _spriteList = null;
            // Toggle object names must match one of these five regions to pick a sprite list.
            switch (toggle.name)
            {
                case "Asia":
                    _spriteList = ballGameManage.stateData.asiaSprites;
                    break;
                case "Europe":
                    _spriteList = ballGameManage.stateData.europesSprites;
                    break;
                case "Africa":
                    _spriteList = ballGameManage.stateData.africaSprites;
                    break;
                case "America":
                    _spriteList = ballGameManage.stateData.americaSprites;
                    break;
                case "Oceania":
                    _spriteList = ballGameManage.stateData.oceaniaSprites;
                    break;
            }

            foreach (var item in _spriteList)
            {
                var _stateImageObj = Instantiate(stateImage, stateParentTran);
                _stateImageObj.GetComponent<Image>().sprite = item;
                
                // The lambda captures this iteration's instance, so each button selects its own
                // flag.
                _stateImageObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnSelectBtn(_stateImageObj);
                });
                imageObjs.Add(_stateImageObj);
                
                var _spriteID = ballGameManage.stateData.GetSpriteID(item);
                // The flag matching the stored ID gets the mark and becomes oldImageObj, so a
                // later click can clear it.
                if(ballGameManage.playerPrefsManage.stateID == _spriteID)
                {
                    _stateImageObj.transform.Find(stateMarkImageName).gameObject.SetActive(true);
                    oldImageObj = _stateImageObj;
                }

            }
            
            // Called once the whole grid has been built.
            GetComponent<ButtonSourceManage>().UpdateBtnSource();
        }

        private void OnSelectBtn(GameObject stateImageObj)
        {
            // Clicking the flag that is already marked does nothing, so nothing is saved or sent
            // again.
            if (oldImageObj == stateImageObj) return;
            if(oldImageObj != null) oldImageObj.transform.Find(stateMarkImageName).gameObject.SetActive(false);

            // The ID comes from the sprite on the clicked flag, the same lookup the marking pass
            // uses.
            var _spriteID = ballGameManage.stateData.GetSpriteID(stateImageObj.GetComponent<Image>().sprite);
            ballGameManage.playerPrefsManage.stateID = _spriteID;
            stateImageObj.transform.Find(stateMarkImageName).gameObject.SetActive(true);
            oldImageObj = stateImageObj;
            
            // The new ID is sent each time the selection changes.
            ballGameManage.rankConnect.SendCountryID(_spriteID);
        }

        private void OnClose()
        {
            Close();
        }


    }
}
