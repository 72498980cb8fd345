/*
 * Layer values; after the first three, each type sits 100 above the one before it.
 */
namespace PrireLor.UI
{
    public enum UIType
    {
        HUDUI = 0,
        SceneBack = 1,
        SceneUI = 2,
        WindowUI = 100,
        WarningUI = 200,
        BannerUI = 300,
        LoadingUI = 400,
        DisplayUI = 500,
        TopUI = 600
    }
}
