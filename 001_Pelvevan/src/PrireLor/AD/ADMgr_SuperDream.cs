/*
 * Starts the third-party ad SDK after the base setup. It collects the adUnitId of every configured
 * rewarded video, interstitial and banner entry, in config order, and passes the three lists to
 * the SDK's Init.
 */
using System.Collections.Generic;

namespace PrireLor.AD
{
	public class ADMgr_SuperDream : ADMgr
	{
		SuperDreamConfig m_config
		{
			get
			{
				// This is null when adconfig is not a SuperDreamConfig, and OnInit then cannot
				// read the lists.
				return adconfig as SuperDreamConfig;
			}
		}
		
		protected override void OnInit()
		{
			base.OnInit();
			List<string> rewardedAdUnits = new List<string>();
			for (var i = 0; i < m_config.RewardedVideoInfo.Count; i++)
			{
				rewardedAdUnits.Add(m_config.RewardedVideoInfo[i].adUnitId);
			}

			List<string> interstitialAdUnits = new List<string>();
			for (var i = 0; i < m_config.InterstitialInfo.Count; i++)
			{
				interstitialAdUnits.Add(m_config.InterstitialInfo[i].adUnitId);
			}
			
			List<string> bannerAdUnits = new List<string>();
			for (var i = 0; i < m_config.BannerInfo.Count; i++)
			{
				bannerAdUnits.Add(m_config.BannerInfo[i].adUnitId);
			}
			SuperDreamSDK.Instance.Init(rewardedAdUnits, interstitialAdUnits, bannerAdUnits);
		}
	}
}
