/*
 * A loaded asset: its path, type and object, counted by Assets. The base kind loads straight from
 * the project's data (as in the editor); BundleAsset loads from an AssetBundle.
 */
using System;

namespace XAsset
{
    public class Asset
    {
        public string assetPath { get; private set; }
        public Type assetType { get; private set; }
        public UnityEngine.Object asset { get; protected set; }
        public bool isDone { get; private set; }
        protected Assets assets;
        internal int refCount;

        internal Asset(string path, Type type, Assets assets)
        {
            assetPath = path;
            assetType = type;
            this.assets = assets;
        }

        internal void Load()
        {
            OnLoad();
            isDone = true;
        }

        internal void Unload(bool immediate)
        {
            OnUnload(immediate);
            asset = null;
        }

        protected virtual void OnLoad()
        {
            asset = UnityEditor.AssetDatabase.LoadAssetAtPath(assetPath, assetType);
        }

        protected virtual void OnUnload(bool immediate = false)
        {
        }
    }
}
