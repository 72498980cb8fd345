/*
 * Supplies region flag sprites from five sprite atlases, merged on first use into one lazily built
 * list where index 0 is the unknown-state sprite and the rest follow in Asia, Europe, Africa,
 * America, Oceania order. GetSpriteID and GetStateSprite translate between a sprite and its index
 * in that list, so an ID stays stable only while the atlases, their contents and their order stay
 * the same.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using Pelvevan;

namespace Pelvevan.BallColliderBall
{
    [CreateAssetMenu(menuName = "Data/StateData")]
    public class StateData : ScriptableObject
    {
        /// <summary>
        /// Region lists are filled at runtime by InitSpriteArray and are not saved with the asset;
        /// they stay empty until the first ID or sprite lookup.
        /// </summary>
        [System.NonSerialized]
        public List<Sprite> asiaSprites = new List<Sprite>();
        [System.NonSerialized]
        public List<Sprite> europesSprites = new List<Sprite>();
        [System.NonSerialized]
        public List<Sprite> africaSprites = new List<Sprite>();
        [System.NonSerialized]
        public List<Sprite> americaSprites = new List<Sprite>();
        [System.NonSerialized]
        public List<Sprite> oceaniaSprites = new List<Sprite>();

        [SerializeField]
        private SpriteAtlas asiaSpriteAtlas;
        [SerializeField]
        private SpriteAtlas europeSpriteAtlas;
        [SerializeField]
        private SpriteAtlas africaSpriteAtlas;
        [SerializeField]
        private SpriteAtlas americaSpriteAtlas;
        [SerializeField]
        private SpriteAtlas oceaniaSpriteAtlas;
        [SerializeField]
        private Sprite unknownStateSprite;

        private List<Sprite> _sprites;
        private List<Sprite> spriteArray
        {
            get
            {
                if (_sprites != null) return _sprites;
                InitSpriteArray();
                return _sprites;
            }
        }

        private void InitSpriteArray()
        {
            _sprites = new List<Sprite>();

            _sprites.Add(unknownStateSprite);

            AddSprites(asiaSpriteAtlas, asiaSprites);
            AddSprites(europeSpriteAtlas, europesSprites);
            AddSprites(africaSpriteAtlas, africaSprites);
            AddSprites(americaSpriteAtlas, americaSprites);
            AddSprites(oceaniaSpriteAtlas, oceaniaSprites);

            // Every atlas must be assigned; its sprites go into both the region list and the
            // combined list, so a region's IDs start right after the previous region's last
            // sprite.
            void AddSprites(SpriteAtlas tempSpriteAtlas, List<Sprite> tempSprites)
            {
                var sprites = new Sprite[tempSpriteAtlas.spriteCount];
                tempSpriteAtlas.GetSprites(sprites);
                tempSprites.AddRange(sprites);
                _sprites.AddRange(tempSprites);
            }
        }

        /// <summary>
        /// Compares by Unity object equality, so only the sprite instances held in these lists are
        /// found.
        /// </summary>
        public int GetSpriteID(Sprite sprite)
        {
            for (var i = 0; i < spriteArray.Count; i++)
                if (sprite == spriteArray[i])
                    return i;
            // Not found falls back to 0, the unknown-state sprite.
            return 0;
        }

        public Sprite GetStateSprite(int stateID)
        {
            // Indexes the combined list directly; an ID outside it throws
            // ArgumentOutOfRangeException.
            return spriteArray[stateID];
        }
    }
}
