/*
 * Holds the SDK app id and the per-type lists of ad units. GetADInfo returns the list for an ad
 * type, or null for None, InterstitialVideo, Native and any other type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrireLor.AD
{
	public class SuperDreamConfig:ADConfig
	{
		public string AppID;

		public List<ADStruct> RewardedVideoInfo;
		public List<ADStruct> InterstitialInfo;
		public List<BannerStruct> BannerInfo;
		public override System.Collections.IList GetADInfo(ADType type)
		{
			switch (type)
			{
				case ADType.None:
					return null;
				case ADType.RewardedVideo:
					return RewardedVideoInfo;
				case ADType.InterstitialVideo:
					return null;
				case ADType.Interstitial:
					return InterstitialInfo;
				case ADType.Native:
					return null;
				case ADType.Banner:
					return BannerInfo;
			}
			return null;
		}

		/// <summary>
		/// Serializable so Unity can store these banner entries, each with its isTop flag, in the
		/// BannerInfo list.
		/// </summary>
		[System.Serializable]
		public class BannerStruct:ADStruct
		{
			public bool isTop;
		}
	}
}
