/*
 * A message contract: ToData writes bytes through an out parameter, and FromData reads them back.
 */
namespace NordeRen.Base
{
    //消息接口
    public interface IMessage
    {
        void ToData(out byte[] d);
        void FromData(byte[] d);
    }
}
