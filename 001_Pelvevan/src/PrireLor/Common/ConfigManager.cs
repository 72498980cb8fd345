/*
 * Loads JSON config files through an Assets instance on first request, builds a config object of
 * type T from each one and caches it by name until Clear. The path is _path, a slash, the name and
 * .json, so _path "Config" with name "Hero" gives "Config/Hero.json".
 */
using System.Collections.Generic;
using XAsset;
using LitJson;
using PrireLor.Common;

namespace PrireLor.Common
{
	/// <summary>
    /// 配置管理
    /// </summary>
    public class ConfigManager
    {
        private Dictionary<string, object> pool = new Dictionary<string, object>();
        private string _path;
        private Assets _assets;

        public ConfigManager(string path, Assets assets)
        {
            _path = path;
            _assets = assets;
        }

        /// <summary>
        /// 获取对应配置
        /// </summary>
        public T Get<T>() where T : IToConfig, new()
        {
            // The cache key and file name default to the simple type name, so two types with the
            // same simple name share one entry.
            return Get<T>(typeof(T).Name);
        }

        /// <summary>
        /// 获取对应配置
        /// </summary>
        public T Get<T>(string name) where T : IToConfig, new()
        {
            if (!pool.ContainsKey(name))
            {
                DownConfig<T>(name);
            }

            // If loading failed, nothing was cached and this indexer throws KeyNotFoundException.
            return (T)pool[name];
        }

        private void DownConfig<T>(string name) where T : IToConfig, new()
        {
            string path =
                string.Format("{0}/{1}.json", _path, name);

            Asset asset = _assets.Load(path, typeof(object));

            if (asset == null || asset.asset == null)
            {
                XDebug.LogError("Config path no exists:" + path);

                return;
            }

            JsonData jd = JsonMapper.ToObject(asset.asset.ToString());

            // A null result is only logged; ToConfig still receives it.
            if (jd == null)
            {
                XDebug.LogError(name + "convert fail!");
            }

            T config = new T();
            config.ToConfig(jd);

            pool.Add(name, config);
        }

        public void Clear()
        {
            pool.Clear();
        }
    }
}
