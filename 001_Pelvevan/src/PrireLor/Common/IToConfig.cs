/*
 * A contract for objects that fill their own configuration from a LitJson JsonData tree.
 */
using LitJson;

namespace PrireLor.Common
{
    public interface IToConfig
    {
        /// <summary>
        /// 读取配置封装对象
        /// </summary>
        /// <param name="jsonData"></param>
        void ToConfig(JsonData jsonData);
    }
}
