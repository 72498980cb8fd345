/*
 * A callback pair for web requests: received bytes, or an error string, each given with its URL.
 */
namespace PrireLor.Common
{
    public interface IWebCallBack
    {
        void Send(string url, byte[] d);
        void Error(string url, string e);
    }
}
