/*
 * Shows a ranking panel. On Start it wires the close buttons, starts a coroutine that fills the
 * rows and clears the ranking reminder flag. The coroutine first refreshes the rank data from the
 * player-prefs manager. It then fills the player's own row and creates one row per list entry,
 * spreading the rows over frames. Closing stops the coroutine, so no more rows are added after the
 * panel closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIRanking : UIAnimatorBase
    {
        /// <summary>
        /// Resolved through the shared data center on each access rather than cached, so every use
        /// reads the current game manager.
        /// </summary>
        private BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        
        [SerializeField]
        private Button[] closeBtns;//关闭按钮

        [SerializeField] 
        private Text noDataText;
        
        
        [SerializeField]
        private GridLayoutGroup rankingPerson;//顶级排行榜的父级

        [SerializeField]
        private GameObject rankingPersonInteriorObj;//顶级排行的content框

        [SerializeField]
        private GameObject selfRankingPersonInteriorObj;//与自己相关的排行数据

        /// <summary>
        /// Held so OnCloseBtn can stop a fill that is still running.
        /// </summary>
        private Coroutine initRankingCoroutine;

        void Start()
        {
            InitBtn();
            initRankingCoroutine = StartCoroutine(InitRankingPersonInteriors());
            ballGameManage.playerPrefsManage.isShowRankingRemindMake = false;
        }

        System.Collections.IEnumerator InitRankingPersonInteriors()
        {
            var _playerPrefs = ballGameManage.playerPrefsManage;
            // The refresh runs before rankData is read, so the panel shows the data as updated by
            // this call.
            _playerPrefs.UpdateRankingData();
            
            BallPlayerPrefsManage.RankData _rankData = _playerPrefs.rankData;
            // With no data the coroutine ends here, leaving noDataText in its current state and
            // creating no rows.
            if (_rankData == null) yield break;

            List<GameRankListInfo> _infos = _rankData.list;
            
            noDataText.gameObject.SetActive(false);
            
            // The self row takes the local machine ID instead of a value from the list.
            CreateRankingPersonInteriorObj(selfRankingPersonInteriorObj, (int)_rankData.UserNum, _rankData.UserRank, _rankData.UserNickName, _rankData.UserCountryID, CommonTool.GetMachineID());

            foreach (var item in _infos)
            {
                var _obj = Instantiate(rankingPersonInteriorObj, rankingPerson.transform);
                CreateRankingPersonInteriorObj(_obj, (int)item.Num, item.Rank, item.NickName, item.CountryID, item.Machine);
                // One row is built per frame, so 50 entries take 50 frames to finish.
                yield return null;
            }

            
            // Reached only after every list row is built; stopping the coroutine earlier leaves
            // the self row in its prior active state.
            selfRankingPersonInteriorObj.gameObject.SetActive(true);
        }

        private void CreateRankingPersonInteriorObj(GameObject obj, int num, int rank, string nickName, int countryID, string machine)
        {
            RankingPersonInterior _rankItem = obj.GetComponent<RankingPersonInterior>();
            _rankItem.uiDanGrading.Init(num);
            _rankItem.SetRanking(rank, nickName, countryID, machine);
        }

        private void InitBtn()
        {
            foreach (var item in closeBtns)
            {
                item.onClick.AddListener(OnCloseBtn);
            }
        }

        private void OnCloseBtn()
        {
            Close();
            // Close runs first, and the stop then cuts off any rows not yet built.
            if (initRankingCoroutine != null) StopCoroutine(initRankingCoroutine);
        }
        
        
    }
}
