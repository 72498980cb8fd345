/*
 * Two parser states: PacketSize is 0 and PacketBody is 1.
 */
namespace PrireLor.Net
{
    public enum ParserState
    {
        PacketSize,
        PacketBody
    }
}
