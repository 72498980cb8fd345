/*
 * An int-backed channel kind: Connect is 0 and Accept is 1.
 */
namespace PrireLor.Net
{
    /// <summary>
    /// SocketChannel类型
    /// </summary>
    public enum ChannelType : int
    {
        Connect,
        Accept
    };
}
