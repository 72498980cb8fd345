/*
 * Shows the box-store model and a countdown to the next free box. Start spawns the model, caches
 * its Animator and loads the saved free-box time. Update then compares that time with the clock
 * each frame and passes the result to a setter, which either writes the remaining time or plays
 * the ON clip, and plays OFF only when the state flips back. The shop button logs an event and
 * opens the box shop panel, whose close callback reloads the saved time.
 */
using System;
using DG.Tweening;
using InformationCollection;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class BoxShop : MonoBehaviour
    {
        /// <summary>
        /// Resolved through the data centre on every access instead of being cached.
        /// </summary>
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        private DateTime boxFreeGetTime;
        [SerializeField] private ParticleSystem giftBoxParticleSys;
        [SerializeField] private Button shopBtn;
        [SerializeField] private Text boxShopTimeText;

        #region Animation

        private GameObject boxStore;

        /// <summary>
        /// Overshoots to 1.4 in 0.35 s, then settles at 1.0 in 0.1 s, 0.45 s in all; boxStore
        /// exists only after Start has run.
        /// </summary>
        public void PlayEnlargeAnim()
        {
            var sequence = DOTween.Sequence();
            sequence.Append(boxStore.transform.DOScale(1.4f, 0.35f));
            sequence.Append(boxStore.transform.DOScale(1.0f, 0.1f));
        }

        /// <summary>
        /// Pops to 1.4 in 0.1 s, then shrinks to 0 in 0.25 s, so the model stays invisible until it
        /// is scaled up again.
        /// </summary>
        public void PlayNarrowAnim()
        {
            var sequence = DOTween.Sequence();
            sequence.Append(boxStore.transform.DOScale(1.4f, 0.1f));
            sequence.Append(boxStore.transform.DOScale(0f, 0.25f));
        }
        #endregion

        
        private bool _isBoxFreeTimeOver;
        /// <summary>
        /// The backing flag starts false, so a first frame before the free time plays no OFF clip.
        /// While waiting, the label is rewritten every frame; it is set to 00:00 only once, when
        /// the time is reached.
        /// </summary>
        private bool isBoxFreeTimeOver {
            set
            {
                if (value)
                {
                    if (_isBoxFreeTimeOver)
                        return;
                    animator.Play("ON");
                    boxShopTimeText.text = "00:00";
                }
                else
                {
                    boxShopTimeText.text = Tool.GetMinuteTimeFormat((boxFreeGetTime - DateTime.Now).ToString());
                    if (!_isBoxFreeTimeOver)
                        return;
                    animator.Play("OFF");
                }
                _isBoxFreeTimeOver = value;
            }
        }

        private Animator animator;

        private void Start()
        {
            // The model gets a fixed world position and rotation, and OnDestroy removes it
            // together with this component.
            boxStore = ballGameManage.CreateGameObj(BallConst.BoxStore, null);
            boxStore.transform.position = new Vector3(0.45f, 0.87f, -3.51f);
            boxStore.transform.eulerAngles = new Vector3(-5.616f, -30.73f, 4.09f);

            animator = boxStore.GetComponent<Animator>();

            shopBtn.onClick.AddListener(OnBoxShopBtn);
            UpdateBoxFreeGetTime();
        }

        private void Update()
        {
            isBoxFreeTimeOver = DateTime.Now >= boxFreeGetTime;
        }

        private void UpdateBoxFreeGetTime()
        {
            boxFreeGetTime = ballGameManage.playerPrefsManage.freeBoxGetTime;
        }
        
        private void OnBoxShopBtn()
        {
            ballGameManage.iCMgr.SendEvent("boxshop_button", IcSdkEnum.All);
            ballGameManage.gameMainBall.WinMgr.CreateUIByPath(BallConst.UIBoxShop, true).GetComponent<UIBoxShop>().OnCloseCall = UpdateBoxFreeGetTime;
        }

        private void OnDestroy()
        {
            Destroy(boxStore);
        }
    }
}
