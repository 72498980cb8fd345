/*
 * Loads one asset from its AssetBundle. The bundle name is resolved from the asset path at
 * construction. OnLoad loads the bundle through assets.Bundles and takes the asset out of it.
 * OnUnload either clears that bundle at once or releases it, and drops the reference in both
 * cases.
 */
using UnityEngine;
namespace XAsset
{
    /// <inheritdoc />
    /// <summary>
    ///     Bundle 资源对象，加载管理 AssetBundle 对象
    /// </summary>
    public class BundleAsset : Asset
    {
        protected bool haveSetBundlePath;
        protected string bundlepath;
        protected Bundle request;

        internal BundleAsset(string path, System.Type type, Assets assets) : base(path, type, assets)
        {
            haveSetBundlePath = bundlepath != null;
            bundlepath = assets.GetBundleName(assetPath);
        }

        protected override void OnLoad()
        {
            request = assets.Bundles.Load(bundlepath);
            asset = request.LoadAsset(assets.GetAssetName(assetPath), assetType);
        }

        protected override void OnUnload(bool immediate = false)
        {
            if (immediate)
            {
                assets.Bundles.Clear(request);
                request = null;
            }
            else
            {
                if (request != null)
                {
                    request.Release();
                }

                request = null;
            }
        }
    }
}
