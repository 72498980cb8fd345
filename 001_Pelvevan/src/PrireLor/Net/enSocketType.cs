/*
 * Selects the Login (0) or Game (1) socket; IMessageDispatch keys its callbacks by this value.
 */
namespace PrireLor.Net
{
    public enum enSocketType
    {
        Login = 0,
        Game = 1,
    }
}
