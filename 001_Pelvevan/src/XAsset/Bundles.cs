/*
 * The AssetBundles of one game's loader, each loaded once from its file and counted: Load answers
 * the same Bundle again, Release drops one use and unloads it at none, Clear
 * unloads at once.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace XAsset
{
    public class Bundles
    {
        /// <summary>
        /// Folder that each bundle name is joined to with Path.Combine before loading.
        /// </summary>
        string root;
        Dictionary<string, Bundle> bundleDic = new Dictionary<string, Bundle>();

        public Bundles(string root)
        {
            this.root = root;
        }

        /// <summary>
        /// A name already cached raises refCount and answers the same Bundle, while a new one
        /// starts at 1, so two Loads of one name need two Releases before it unloads.
        /// </summary>
        public Bundle Load(string name)
        {
            Bundle bundle;
            if (bundleDic.TryGetValue(name, out bundle))
            {
                bundle.refCount++;
                return bundle;
            }
            // When LoadFromFile gives null, the Bundle is still cached under the name; it logs an
            // error and its LoadAsset answers null.
            bundle = new Bundle(name, this, AssetBundle.LoadFromFile(Path.Combine(root, name)));
            bundleDic[name] = bundle;
            return bundle;
        }

        /// <summary>
        /// Unloads whatever the refCount is, so any other holder of this Bundle then gets null from
        /// LoadAsset.
        /// </summary>
        public void Clear(Bundle bundle)
        {
            if (bundle == null) return;
            bundleDic.Remove(bundle.name);
            bundle.Unload();
        }

        internal void ClearAll()
        {
            // The values are copied first because Clear removes entries from the dictionary being
            // walked.
            foreach (var bundle in new List<Bundle>(bundleDic.Values)) Clear(bundle);
        }
    }

    public class Bundle
    {
        public string name { get; private set; }
        public bool isDone { get { return true; } }
        internal int refCount = 1;
        Bundles bundles;
        AssetBundle assetBundle;

        internal Bundle(string name, Bundles bundles, AssetBundle assetBundle)
        {
            this.name = name;
            this.bundles = bundles;
            this.assetBundle = assetBundle;
            if (assetBundle == null) XDebug.LogError("Bundle no exists:" + name);
        }

        public UnityEngine.Object LoadAsset(string assetName, System.Type type)
        {
            return assetBundle == null ? null : assetBundle.LoadAsset(assetName, type);
        }

        public void Release()
        {
            if (--refCount <= 0) bundles.Clear(this);
        }

        internal void Unload()
        {
            // Unload(true) also destroys the assets already loaded from the bundle, and the null
            // field turns later LoadAsset and Unload calls into no-ops.
            if (assetBundle != null) assetBundle.Unload(true);
            assetBundle = null;
        }
    }
}
