/*
 * Plays the rank-change popup after a match. Init compares the rank stored before the match
 * (oldDanGradingReplaceNum on BallGameManage) with the rank now in player prefs, decodes both
 * through Tool.GetDanGradingData and shows them in two UIDanGrading views. It then picks one
 * DOTween sequence: a badge swap when level or dan differ, a number pop for Challenger, a star
 * falling off, or a star flying in. The star animations clone the view's endOnStarImage, which
 * UIDanGrading.Init leaves on the last lit star. Every sequence ends in OnClose, which hands
 * control back through the callback given to Init.
 */
using DG.Tweening;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    //升降段/星级增减动画弹窗
    public class UIDanAlterAnim : UIBase
    {
        /// <summary>
        /// Badges before and after the change; both are initialised in Init, and the chosen
        /// animation decides which one is visible.
        /// </summary>
        [SerializeField] private UIDanGrading oldUiDanGrading, newUiDanGrading;
        [SerializeField] private GameObject fx_DuanWei_Obj;
        /// <summary>
        /// Effect prefabs instantiated during the star animations: fx_DWXXTW_Prefab rides on the
        /// moving star, and in AddStar fx_DWXX_Prefab is spawned on the star the clone lands on.
        /// </summary>
        [SerializeField] private GameObject fx_DWXX_Prefab, fx_DWXXTW_Prefab;
        /// <summary>
        /// Scene effect switched on when the new badge lands in AlterLevel.
        /// </summary>
        [SerializeField] private GameObject fx_DuanWeiTS;

        private DanGradingData oldDanGradingData;
        private DanGradingData newDanGradingData;
        
        /// <summary>
        /// Callback stored by Init and run once the chosen sequence completes.
        /// </summary>
        private System.Action completeAction;

        /// <summary>
        /// Looked up from the data center on every access rather than cached.
        /// </summary>
        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        public void Init(System.Action completeAction)
        {
            this.completeAction = completeAction;
            int oldDanGradingReplaceNum = ballGameManage.oldDanGradingReplaceNum;
            int newDanGradingReplaceNum = ballGameManage.playerPrefsManage.danGradingReplaceNum;
            oldDanGradingData = Tool.GetDanGradingData(oldDanGradingReplaceNum);
            newDanGradingData = Tool.GetDanGradingData(newDanGradingReplaceNum);
           

            oldUiDanGrading.Init(oldDanGradingReplaceNum);
            newUiDanGrading.Init(newDanGradingReplaceNum);

            // A difference in level or dan wins over any star change; stars are compared only when
            // both match. Example: same dan, same level, stars 2 then 3 goes to AddStar.
            if (oldDanGradingData.levelNum != newDanGradingData.levelNum ||
                oldDanGradingData.danGradingNum != newDanGradingData.danGradingNum)
                AlterLevel();
            else //段位相同
            {
                //挑战者
                if (oldDanGradingData.danGradingNum == (int)DanGradingEnum.Challenger)
                {
                    // isAddStar is true only for a rise, so an unchanged Challenger count plays
                    // the ReduceDan sound.
                    AlterChallengerStar(oldDanGradingData.starNum < newDanGradingData.starNum);
                }
                else //升降星
                {
                    // Only a strict drop removes a star; equal counts fall through to AddStar,
                    // which animates the view's last lit star again.
                    if (oldDanGradingData.starNum > newDanGradingData.starNum)
                    {
                        oldUiDanGrading.gameObject.SetActive(true);
                        newUiDanGrading.gameObject.SetActive(false);
                        ReduceStar();
                    }
                    else
                    {
                        newUiDanGrading.gameObject.SetActive(true);
                        oldUiDanGrading.gameObject.SetActive(false);
                        AddStar();
                    }
                }
            }
        }

        //升降段
        private void AlterLevel()
        {
            Sequence mySequence = DOTween.Sequence();
            // The new badge starts 9 world units above its place and is tweened onto the old
            // badge's position, so it drops onto it.
            Vector3 v3 = newUiDanGrading.transform.position;
            v3.y += 9f;
            newUiDanGrading.transform.position = v3;
            Vector3 v32 = oldUiDanGrading.transform.position;
            v32.y -= 9f;

            mySequence.Append(newUiDanGrading.transform
                .DOMove(oldUiDanGrading.transform.position, 1.1f).
                OnComplete(() => fx_DuanWeiTS.gameObject.SetActive(true)));
            // After landing, the new badge pulses to 1.5 times its size and back, then the old
            // badge shrinks to nothing; the four steps take 1.1 + 0.5 + 0.3 + 0.8 = 2.7 s before
            // OnClose.
            mySequence.Append(newUiDanGrading.transform.DOScale(Vector3.one * 1.5f, 0.5f));
            mySequence.Append(newUiDanGrading.transform.DOScale(Vector3.one, 0.3f));
            mySequence.Append(oldUiDanGrading.transform.DOScale(0, 0.8f));
            mySequence.OnComplete(OnClose);
        }

        //挑战者升降星
        private void AlterChallengerStar(bool isAddStar)
        {
            ballGameManage.audioSourceManage.PlayAudio(isAddStar
                ? BallAudioSourceManage.AudioTypeEnum.AddDan
                : BallAudioSourceManage.AudioTypeEnum.ReduceDan);
            oldUiDanGrading.gameObject.SetActive(true);
            newUiDanGrading.gameObject.SetActive(false);
            // The first Text under challengerObj holds the Challenger star count that
            // UIDanGrading.InitStarImage wrote.
            Text challengerStarText = oldUiDanGrading.challengerObj.GetComponentInChildren<Text>();
            Sequence mySequence = DOTween.Sequence();
            // The number is swapped when the text reaches double size, so the change happens at
            // the peak of the pop.
            mySequence.Append(challengerStarText.transform.DOScale(2, 0.4f).OnComplete(() =>
                challengerStarText.text = newDanGradingData.starNum.ToString()));
            mySequence.Append(challengerStarText.transform.DOScale(1, 0.2f));
            mySequence.OnComplete(OnClose);
        }

        //降星
        private void ReduceStar()
        {
            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.ReduceDan);

            // The real last lit star is switched off, and a lit clone placed over it is what gets
            // animated away, leaving the off star behind.
            oldUiDanGrading.endOnStarImage.sprite = oldUiDanGrading.offStarSprite;
            //创建待降的星星
            GameObject moveStarObj = Instantiate(oldUiDanGrading.endOnStarImage.gameObject,
                oldUiDanGrading.transform);
            moveStarObj.GetComponent<Image>().sprite = oldUiDanGrading.onStarSprite;
            moveStarObj.transform.position = oldUiDanGrading.endOnStarImage.transform.position;
            Vector3 v3 = moveStarObj.transform.position;
            v3.y -= 9f;

            Sequence mySequence = DOTween.Sequence();
            // The clone shakes about the z axis by up to 60 degrees for 1.5 s, then shrinks to
            // 0.7, swells to 1.5 and drops 9 units in 0.5 s.
            mySequence.Append(moveStarObj.transform.DOShakeRotation(1.5f, new Vector3(0f, 0f, 60f), 50));
            // OnPlay attaches the trail effect to the clone as the shrink step begins, so the
            // effect follows the star down.
            mySequence.Append(moveStarObj.transform.DOScale(Vector3.one * 0.7f, 0.4f).OnPlay(() =>
            {
                GameObject fxObj = Instantiate(fx_DWXXTW_Prefab);
                fxObj.transform.SetParent(moveStarObj.transform);
                fxObj.transform.localPosition = Vector3.zero;
            }));
            mySequence.Append(moveStarObj.transform.DOScale(Vector3.one * 1.5f, 0.3f));
            //直接掉落位置
            mySequence.Append(moveStarObj.transform.DOMove(v3, 0.5f));
            mySequence.OnComplete(OnClose);
        }

        //加星
        private void AddStar()
        {
            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.AddDan);

            // Mirror of ReduceStar: the newly gained star is drawn off, and a lit clone flies in
            // from 9 units above and lands on it.
            newUiDanGrading.endOnStarImage.sprite = oldUiDanGrading.offStarSprite;
            //创建待加的星星
            GameObject moveStarObj = Instantiate(newUiDanGrading.endOnStarImage.gameObject,
                newUiDanGrading.transform);
            // The trail effect is attached before the clone moves, so it follows the whole flight.
            GameObject fxObj = Instantiate(fx_DWXXTW_Prefab);
            fxObj.transform.SetParent(moveStarObj.transform);
            fxObj.transform.localPosition = Vector3.zero;
            moveStarObj.GetComponent<Image>().sprite = newUiDanGrading.onStarSprite;
            moveStarObj.transform.position = newUiDanGrading.endOnStarImage.transform.position;
            Vector3 v3 = moveStarObj.transform.position;
            v3.y += 9f;
            moveStarObj.transform.position = v3;

            Sequence mySequence = DOTween.Sequence();
            // The clone starts at 1.5 times its size and only returns to 1 in the final step.
            moveStarObj.transform.localScale = Vector3.one * 1.5f;
            mySequence.Append(
                moveStarObj.transform.DOMove(newUiDanGrading.endOnStarImage.transform.position, 0.8f));
            mySequence.Append(moveStarObj.transform.DOShakeRotation(1.5f, new Vector3(0f, 0f, 60f), 50));
            // When the shrink starts, the clone is snapped exactly onto the target star, and the
            // landing effect is parented to that star at local zero.
            mySequence.Append(moveStarObj.transform.DOScale(Vector3.one * 0.7f, 0.3f).OnPlay(() =>
            {
                moveStarObj.transform.position = newUiDanGrading.endOnStarImage.transform.position;
                GameObject starFxObj = Instantiate(fx_DWXX_Prefab, newUiDanGrading.endOnStarImage.transform);
                starFxObj.transform.localPosition = Vector3.zero;
            }));
            mySequence.Append(moveStarObj.transform.DOScale(Vector3.one * 1, 0.2f));
            
            mySequence.OnComplete(OnClose);
        }

        //关闭
        private void OnClose()
        {
            // Only runs the Init callback and skips it when it is null; nothing here hides or
            // destroys the popup.
            completeAction?.Invoke();
        }
    }
}
