/*
 * What an analytics adapter is started with (ICMgrBase.Init): the key the app is known by to the
 * analytics service.
 */
namespace InformationCollection
{
    public class ICConfigBase
    {
        public string AppKey;
    }
}
