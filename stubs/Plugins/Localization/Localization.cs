// Localization stand-in (not the real localization plug-in): the current language and the
// languages the game offers. The languages come from the settings asset
// Assets/Resources/LocalizationSettings.asset (JSON); setting CurrentLanguage tells every enabled
// localized text and image to show its value in that language.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameToolkit.Localization
{
    public sealed class Localization
    {
        static Localization s_Instance;
        SystemLanguage m_CurrentLanguage;

        public static Localization Instance => s_Instance ?? (s_Instance = new Localization());

        /// <summary>Starts in the device's language when the settings offer it, else in the first language they list.</summary>
        Localization()
        {
            var languages = LocalizationSettings.Instance.AvailableLanguages;
            m_CurrentLanguage = languages.Contains(Application.systemLanguage) || languages.Count == 0 ? Application.systemLanguage : languages[0];
        }

        /// <summary>Raised when the language changes; the localized behaviours listen while enabled.</summary>
        internal event Action LocalizationChanged;

        public SystemLanguage CurrentLanguage
        {
            get { return m_CurrentLanguage; }
            set
            {
                if (m_CurrentLanguage == value) return;
                m_CurrentLanguage = value;
                LocalizationChanged?.Invoke();
            }
        }
    }

    /// <summary>The settings asset: the languages the game offers, in order.</summary>
    public class LocalizationSettings : ScriptableObject
    {
        const string AssetName = "LocalizationSettings";
        static LocalizationSettings s_Instance;

        [SerializeField] List<SystemLanguage> m_AvailableLanguages = new List<SystemLanguage>();

        public static LocalizationSettings Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = Resources.Load<LocalizationSettings>(AssetName);
                    if (s_Instance == null)
                    {
                        Debug.LogError("Localization settings not found: Resources/" + AssetName);
                        s_Instance = CreateInstance<LocalizationSettings>();
                    }
                }
                return s_Instance;
            }
        }

        public List<SystemLanguage> AvailableLanguages => m_AvailableLanguages;
    }
}
