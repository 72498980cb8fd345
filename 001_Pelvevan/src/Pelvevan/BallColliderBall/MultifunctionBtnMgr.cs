/*
 * Drives the hall's fold-out menu: the main button toggles an On or Off animation. Each of the
 * three sub-buttons logs an analytics event, opens its panel and folds the menu. Each panel gets a
 * close callback that refreshes that button's reminder mark in the hall.
 */
using UnityEngine;
using UnityEngine.UI;
using InformationCollection;
using Pelvevan.Main;


namespace Pelvevan.BallColliderBall{
	/// <summary> 手机大厅多功能按钮 </summary>
	public class MultifunctionBtnMgr : MonoBehaviour
	{
		public Button multifunctionBtn;
		public Button settingBtn;
		public Button taskBtn;
		public Button signInBtn;
		[SerializeField] private Animator animator;
		
		private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
		
		/// <summary>
		/// Starts false, so the first press plays On; every press flips it.
		/// </summary>
		private bool isOn;
		
		private void Start()
		{
			InitBtn();
		}
		
		/// <summary> 初始化按钮 </summary>
		private void InitBtn()
		{
			multifunctionBtn.onClick.AddListener(OnMultifunctionBtn);    //  多功能按钮
			settingBtn.onClick.AddListener(OnSettingBtn);                //  设置按钮
			taskBtn.onClick.AddListener(OnTaskBtn);                      //  任务按钮
			signInBtn.onClick.AddListener(OnSignInBtn);                  //  签到按钮
		}

		/// <summary> 多功能按钮 </summary>
		private void OnMultifunctionBtn()
		{
			isOn = !isOn;
			animator.Play(isOn ? @"On" : @"Off");
		}
		
		/// <summary> 设置按钮 </summary>
		private void OnSettingBtn()
		{
			//  信息记录
			ballGameManage.iCMgr.SendEvent("setting_button", IcSdkEnum.All);
			
			UISetting uiSetting = ballGameManage.CreateUIPanel<UISetting>(BallConst.UISettingPanel, true);
			uiSetting.OnCloseCall = () =>
			{
				ballGameManage.uiBallHall.remindMgr.UpdateSettingBtnMark();
			};
			// Calls the toggle rather than forcing Off, so the menu folds only if isOn was true at
			// the moment of the click.
			OnMultifunctionBtn();
		}
            
		/// <summary> 任务按钮 </summary>
		private void OnTaskBtn()
		{
			//  信息记录
			ballGameManage.iCMgr.SendEvent("achievement_button", IcSdkEnum.All);
			
			UITaskAndAchievements task = ballGameManage.CreateUIPanel<UITaskAndAchievements>(BallConst.UITaskAndAchievements, true);
			task.OnCloseCall = () =>
			{
				ballGameManage.uiBallHall.remindMgr.UpdateTaskBtnMark();
			};
			OnMultifunctionBtn();
		}
		
		/// <summary> 签到按钮 </summary>
		private void OnSignInBtn()
		{
			//  信息记录
			ballGameManage.iCMgr.SendEvent("sign_in_button", IcSdkEnum.All);

			UISign_In signIn = ballGameManage.CreateUIPanel<UISign_In>(BallConst.UISign_In, true);
			signIn.OnCloseCall = () =>
			{
				//  更新模型
				ballGameManage.uiBallHall.hallModelMgr.UpdateModel();
				//  提醒
				ballGameManage.uiBallHall.remindMgr.UpdateSignInBtnMark();
			};
			OnMultifunctionBtn();
		}
		
	}

}
