// Localization stand-in (not the real localization plug-in): localized values and the components
// that show them. A LocalizedText / LocalizedSprite is a ScriptableObject whose JSON data file holds
// one value per language, e.g.
//   { "m_Script": "LocalizedText", "m_LocaleItems": [ { "Language": "Chinese", "Value": "金币不足" },
//                                                     { "Language": "English", "Value": "Not enough gold" } ] }
// (a sprite's Value is an asset path). LocalizedTextBehaviour shows its asset's value in the Text on
// its object, LocalizedSpriteBehaviour in the Image, and both follow Localization.CurrentLanguage
// while enabled. Without an asset, or without a value for the language, they leave what is shown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameToolkit.Localization
{
    [Serializable]
    public class TextLocaleItem
    {
        public SystemLanguage Language;
        public string Value;
    }

    [Serializable]
    public class SpriteLocaleItem
    {
        public SystemLanguage Language;
        public Sprite Value;
    }

    public class LocalizedText : ScriptableObject
    {
        [SerializeField] List<TextLocaleItem> m_LocaleItems = new List<TextLocaleItem>();

        internal bool TryGetValue(SystemLanguage language, out string value)
        {
            var item = m_LocaleItems.Find(i => i.Language == language);
            value = item?.Value;
            return item != null;
        }
    }

    public class LocalizedSprite : ScriptableObject
    {
        [SerializeField] List<SpriteLocaleItem> m_LocaleItems = new List<SpriteLocaleItem>();

        internal bool TryGetValue(SystemLanguage language, out Sprite value)
        {
            var item = m_LocaleItems.Find(i => i.Language == language);
            value = item?.Value;
            return item != null;
        }
    }

    /// <summary>Shows a LocalizedText in the Text on its object (Unity would require that Text; here it is added when missing).</summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedTextBehaviour : MonoBehaviour
    {
        [SerializeField] LocalizedText m_LocalizedAsset;

        public LocalizedText LocalizedAsset
        {
            get { return m_LocalizedAsset; }
            set
            {
                m_LocalizedAsset = value;
                UpdateComponentValue();
            }
        }

        void Awake()
        {
            if (GetComponent<Text>() == null) gameObject.AddComponent<Text>();
        }

        void OnEnable()
        {
            Localization.Instance.LocalizationChanged += UpdateComponentValue;
            UpdateComponentValue();
        }

        void OnDisable()
        {
            Localization.Instance.LocalizationChanged -= UpdateComponentValue;
        }

        void UpdateComponentValue()
        {
            if (this == null || m_LocalizedAsset == null) return;
            if (!m_LocalizedAsset.TryGetValue(Localization.Instance.CurrentLanguage, out var value)) return;
            var text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
            text.text = value;
        }
    }

    /// <summary>Shows a LocalizedSprite in the Image on its object (added when missing, as for the text).</summary>
    [RequireComponent(typeof(Image))]
    public class LocalizedSpriteBehaviour : MonoBehaviour
    {
        [SerializeField] LocalizedSprite m_LocalizedAsset;

        public LocalizedSprite LocalizedAsset
        {
            get { return m_LocalizedAsset; }
            set
            {
                m_LocalizedAsset = value;
                UpdateComponentValue();
            }
        }

        void Awake()
        {
            if (GetComponent<Image>() == null) gameObject.AddComponent<Image>();
        }

        void OnEnable()
        {
            Localization.Instance.LocalizationChanged += UpdateComponentValue;
            UpdateComponentValue();
        }

        void OnDisable()
        {
            Localization.Instance.LocalizationChanged -= UpdateComponentValue;
        }

        void UpdateComponentValue()
        {
            if (this == null || m_LocalizedAsset == null) return;
            if (!m_LocalizedAsset.TryGetValue(Localization.Instance.CurrentLanguage, out var value)) return;
            var image = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
            image.sprite = value;
        }
    }
}
