// Stand-in for the SuperDream ad SDK (not the real SDK): no network, no ads drawn. Loads of the
// ad units given to Init succeed after a short simulated time; a shown rewarded video closes with
// its reward, an interstitial closes, a banner shows until it is closed. Events are raised from
// the engine's frame loop (coroutines of a hidden runner object), on the main thread, as the
// real SDK delivers them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperDreamSDK : MonoBehaviour
{
    /// <summary>Simulated seconds a load takes.</summary>
    public const float LoadTime = 0.5f;
    /// <summary>Simulated seconds a rewarded video plays before it closes with its reward.</summary>
    public const float RewardedTime = 1f;
    /// <summary>Simulated seconds an interstitial shows before it closes.</summary>
    public const float InterstitialTime = 0.5f;

    static SuperDreamSDK s_Instance;

    public static SuperDreamSDK Instance
    {
        get
        {
            if (s_Instance == null)
            {
                var go = new GameObject("SuperDreamSDK");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<SuperDreamSDK>();
            }
            return s_Instance;
        }
    }

    public event Action<bool> rewardedLoadResult;
    public event Action<bool> rewardedClose;
    public event Action rewardedPlayFail;
    public event Action<bool> interstitialLoadResult;
    public event Action interstitialClose;
    public event Action interstitialPlayFail;
    public event Action<bool> bannerLoadResult;
    public event Action bannerClose;
    public event Action bannerPlayFail;

    readonly List<string> m_Rewarded = new List<string>();
    readonly List<string> m_Interstitial = new List<string>();
    readonly List<string> m_Banner = new List<string>();
    /// <summary>Units whose ad is loaded and not yet shown.</summary>
    readonly HashSet<string> m_Loaded = new HashSet<string>();
    /// <summary>Banner units on screen.</summary>
    readonly HashSet<string> m_ShownBanners = new HashSet<string>();

    public void Init(List<string> rewardedAdUnits, List<string> interstitialAdUnits, List<string> bannerAdUnits)
    {
        m_Rewarded.AddRange(rewardedAdUnits);
        m_Interstitial.AddRange(interstitialAdUnits);
        m_Banner.AddRange(bannerAdUnits);
        Debug.Log("[SuperDreamSDK] Init rewarded:" + string.Join(",", rewardedAdUnits) + " interstitial:" + string.Join(",", interstitialAdUnits) + " banner:" + string.Join(",", bannerAdUnits));
    }

    public void LoadRewardVideo(string adUnitId)
    {
        Load(adUnitId, m_Rewarded, r => rewardedLoadResult?.Invoke(r));
    }

    public void ShowRewardVideo(string adUnitId)
    {
        if (!m_Loaded.Remove(adUnitId))
        {
            After(0f, () => rewardedPlayFail?.Invoke());
            return;
        }
        Debug.Log("[SuperDreamSDK] Show rewarded video " + adUnitId);
        After(RewardedTime, () => rewardedClose?.Invoke(true));
    }

    public void LoadInterstitial(string adUnitId)
    {
        Load(adUnitId, m_Interstitial, r => interstitialLoadResult?.Invoke(r));
    }

    public void ShowInterstitial(string adUnitId)
    {
        if (!m_Loaded.Remove(adUnitId))
        {
            After(0f, () => interstitialPlayFail?.Invoke());
            return;
        }
        Debug.Log("[SuperDreamSDK] Show interstitial " + adUnitId);
        After(InterstitialTime, () => interstitialClose?.Invoke());
    }

    public void LoadBanner(string adUnitId)
    {
        Load(adUnitId, m_Banner, r => bannerLoadResult?.Invoke(r));
    }

    public void ShowBanner(string adUnitId)
    {
        if (!m_Loaded.Remove(adUnitId))
        {
            After(0f, () => bannerPlayFail?.Invoke());
            return;
        }
        m_ShownBanners.Add(adUnitId);
        Debug.Log("[SuperDreamSDK] Show banner " + adUnitId);
    }

    public void CloseBanner(string adUnitId)
    {
        if (m_ShownBanners.Remove(adUnitId))
        {
            Debug.Log("[SuperDreamSDK] Close banner " + adUnitId);
        }
    }

    /// <summary>A unit given to Init loads; any other unit fails, as the real service answers an unknown id.</summary>
    void Load(string adUnitId, List<string> units, Action<bool> result)
    {
        bool known = units.Contains(adUnitId);
        After(LoadTime, () =>
        {
            if (known)
            {
                m_Loaded.Add(adUnitId);
            }
            else
            {
                Debug.LogWarning("[SuperDreamSDK] Unknown ad unit " + adUnitId);
            }
            result(known);
        });
    }

    void After(float seconds, Action action)
    {
        StartCoroutine(Delay(seconds, action));
    }

    IEnumerator Delay(float seconds, Action action)
    {
        if (seconds > 0f)
        {
            yield return new WaitForSeconds(seconds);
        }
        else
        {
            yield return null;
        }
        action();
    }
}
