/*
 * One game's asset loader. Each asset is loaded once and counted: Load answers the same Asset
 * again, Unload releases one use and unloads it at none, Clear unloads at once, ClearAndDestroy
 * unloads everything and removes the loader. An asset listed in the game's bundle manifest
 * (StreamingAssets/<game>.manifest, lines "assetPath:bundleName") loads from its bundle; any other
 * loads straight from the project's data, as in the editor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace XAsset
{
    public class Assets : MonoBehaviour
    {
        public string Game { get; private set; }
        public Bundles Bundles { get; private set; }

        Dictionary<string, Asset> assetDic = new Dictionary<string, Asset>();
        Dictionary<string, string> bundleNames = new Dictionary<string, string>();
        List<Asset> loading = new List<Asset>();

        public static Assets Creat(string game)
        {
            var assets = new GameObject("Assets_" + game).AddComponent<Assets>();
            assets.Game = game;
            assets.Bundles = new Bundles(Application.streamingAssetsPath);
            var manifest = Path.Combine(Application.streamingAssetsPath, game + ".manifest");
            if (File.Exists(manifest))
            {
                foreach (var line in File.ReadAllLines(manifest))
                {
                    var i = line.LastIndexOf(':');
                    if (i > 0) assets.bundleNames[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
            return assets;
        }

        public Asset Load<T>(string path) where T : UnityEngine.Object
        {
            return Load(path, typeof(T));
        }

        public Asset Load(string path, Type type)
        {
            var asset = GetAsset(path, type);
            if (!asset.isDone)
            {
                loading.Remove(asset);
                asset.Load();
            }
            return asset;
        }

        /// <summary>
        /// Starts the load; the asset is done on the next frame.
        /// </summary>
        public Asset LoadAsync(string path, Type type)
        {
            return GetAsset(path, type, true);
        }

        Asset GetAsset(string path, Type type, bool async = false)
        {
            Asset asset;
            if (assetDic.TryGetValue(path, out asset))
            {
                asset.refCount++;
                return asset;
            }
            asset = GetBundleName(path) != null ? new BundleAsset(path, type, this) : new Asset(path, type, this);
            asset.refCount = 1;
            assetDic[path] = asset;
            if (async) loading.Add(asset);
            else asset.Load();
            return asset;
        }

        void Update()
        {
            if (loading.Count == 0) return;
            var list = loading.ToArray();
            loading.Clear();
            foreach (var asset in list) asset.Load();
        }

        /// <summary>
        /// Releases one use of the asset; at none it is unloaded.
        /// </summary>
        public void Unload(Asset asset)
        {
            if (asset == null || --asset.refCount > 0) return;
            Clear(asset);
        }

        /// <summary>
        /// Unloads the asset now, whatever its uses.
        /// </summary>
        public void Clear(Asset asset)
        {
            if (asset == null) return;
            assetDic.Remove(asset.assetPath);
            loading.Remove(asset);
            asset.Unload(true);
        }

        public void ClearAndDestroy()
        {
            foreach (var asset in new List<Asset>(assetDic.Values)) Clear(asset);
            Bundles.ClearAll();
            Destroy(gameObject);
        }

        /// <summary>
        /// The bundle that holds the asset, loading; null when no bundle holds it.
        /// </summary>
        public Bundle LoadBundleAsyncByAssetPath(string assetPath)
        {
            var name = GetBundleName(assetPath);
            return name == null ? null : Bundles.Load(name);
        }

        public string GetBundleName(string assetPath)
        {
            string name;
            return bundleNames.TryGetValue(assetPath, out name) ? name : null;
        }

        public string GetAssetName(string assetPath)
        {
            return assetPath;
        }
    }
}
