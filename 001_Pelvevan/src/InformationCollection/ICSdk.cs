/*
 * The adapter for one analytics SDK (one single-bit IcSdkEnum value): it starts the SDK with the
 * config's app key and passes each event to it; an event's single value is sent as its "value"
 * parameter.
 */
using System.Collections.Generic;
using Analytics;

namespace InformationCollection
{
    public class ICSdk : ICMgrBase
    {
        private readonly IcSdkEnum sdkEnum;
        private readonly AnalyticsService service;

        public ICSdk(IcSdkEnum sdk)
        {
            sdkEnum = sdk;
            service = new AnalyticsService(sdk.ToString());
        }
        public override IcSdkEnum GetIcSdkEnum()
        {
            return sdkEnum;
        }
        public override void Init(ICConfigBase iCConfigBase)
        {
            service.Init(iCConfigBase.AppKey);
        }
        public override void SendEvent(string key)
        {
            service.LogEvent(key, null);
        }
        public override void SendEvent(string key, string value)
        {
            service.LogEvent(key, new Dictionary<string, string> { { "value", value } });
        }
        public override void SendEvent(string eventName, Dictionary<string, string> dict)
        {
            service.LogEvent(eventName, dict);
        }
    }
}
