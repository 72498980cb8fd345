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
    public class LocaleItem<T>
    {
        public SystemLanguage Language;
        public T Value;
    }

    public abstract class LocalizedAsset<T> : ScriptableObject
    {
        [SerializeField] List<LocaleItem<T>> m_LocaleItems = new List<LocaleItem<T>>();

        internal bool TryGetValue(SystemLanguage language, out T value)
        {
            var item = m_LocaleItems.Find(i => i.Language == language);
            value = item != null ? item.Value : default(T);
            return item != null;
        }
    }

    public class LocalizedText : LocalizedAsset<string> { }

    public class LocalizedSprite : LocalizedAsset<Sprite> { }

    /// <summary>Shows a localized asset's value in a component on its object (Unity would require that component; here it is added when missing).</summary>
    public abstract class LocalizedAssetBehaviour<TAsset, TValue, TComponent> : MonoBehaviour
        where TAsset : LocalizedAsset<TValue> where TComponent : Component
    {
        [SerializeField] TAsset m_LocalizedAsset;

        public TAsset LocalizedAsset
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
            if (GetComponent<TComponent>() == null) gameObject.AddComponent<TComponent>();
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
            Show(GetComponent<TComponent>() ?? gameObject.AddComponent<TComponent>(), value);
        }

        protected abstract void Show(TComponent component, TValue value);
    }

    public class LocalizedTextBehaviour : LocalizedAssetBehaviour<LocalizedText, string, Text>
    {
        protected override void Show(Text component, string value) => component.text = value;
    }

    public class LocalizedSpriteBehaviour : LocalizedAssetBehaviour<LocalizedSprite, Sprite, Image>
    {
        protected override void Show(Image component, Sprite value) => component.sprite = value;
    }
}
