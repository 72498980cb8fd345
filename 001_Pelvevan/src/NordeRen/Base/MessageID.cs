/*
 * Unsigned constants: main IDs 1 and 2, and ranking-related sub IDs 5 to 7.
 */
namespace NordeRen.Base
{
    public static class MessageID
    {
        public const uint MainID_User = 1;
        public const uint MainID_Game = 2;

        public const uint SubID_RankSend = 5;               //排行榜更新
        public const uint SubID_RankQuest = 6;              //请求排行榜
        public const uint SubID_RankSendCountryID = 7;      //发送国家ID
    }
}
