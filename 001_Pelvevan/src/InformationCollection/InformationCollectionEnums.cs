/*
 * Analytics enums: currency codes, and a [Flags] set of SDK targets in which AppsFlyerProcessing
 * (22) sets bits 2, 4 and 16.
 */
using System;

namespace InformationCollection
{
    public enum CurrencyEnum
    {
        USD = 0,
        CNY = 1,
        EUR = 2,
    }

    [Flags]
    public enum IcSdkEnum
    {
        WGR = 1,
        AppsFlyer = 2,
        FacebookAnalytics = 4,
        TalkingData = 8,
        AppsFlyerProcessing = 22,
        All = 0,
    }
}
