/*
 * Constants shared by the login code: main and sub command numbers that together identify
 * messages, buffer sizes for the packed login structures, device type codes, and the data-center
 * keys where login stores the user's details. A message is identified by its main and sub number
 * together, so a sub number can repeat under different main numbers, as 9 does.
 */
namespace Pelvevan.Login
{
    public class NetMessages
    {
        public const int MDM_MB_LOGON = 100;
        /// <summary>
        /// Has the same numeric value as the main command; only the pair identifies the message.
        /// </summary>
        public const int SUB_MB_LOGON_SUCCESS = 100;
        public const int SUB_MB_LOGON_FAILURE = 101;
        public const int SUB_GP_LOGON_ACCOUNTS = 2;
        public const int SUB_MB_LOGON_VISTOR = 9;
    }

    public class NetMessagesPBF
    {
        public const int C_MDM_MB_LOGON = 100;
        public const int C_SUB_MB_LOGON_VISTOR = 9;
        public const int C_MDM_MB_LOBBY = 10001;
        public const int C_SUB_MB_LOBBY_ModifyPersonal = 9;
    }

    /// <summary>
    /// The name fields are sized in chars, while the image URL and custom data are sized in bytes,
    /// matching the packet arrays.
    /// </summary>
    public class Define
    {
        public const int LEN_ACCOUNTS = 32;
        public const int LEN_NICKNAME = 32;
        public const int LEN_UNDER_WRITE = 32;
        public const int MaxLenght_HeadImageURL = 256;
        public const int MaxLenght_UserDataCustom = 10240;
        public const int MaxLenght_ErrorDescirbe = 128;
        public const int DEVICE_TYPE_PC = 0;
        public const int DEVICE_TYPE_PCMobile = 1;
        public const int DEVICE_TYPE_ANDROID = 16;
        public const int DEVICE_TYPE_ITOUCH = 32;
        public const int DEVICE_TYPE_IPHONE = 64;
        public const int DEVICE_TYPE_IPAD = 128;

        /// <summary>
        /// Some key strings differ from their constant names, e.g. UintUserID stores under UserID;
        /// LongEPGold and LongGold reuse the packet field names.
        /// </summary>
        public class UserDefineKey
        {
            public const string StrAccounts = "StrAccounts";
            public const string StrPassword = "StrPassword";
            public const string UintUserID = "UserID";
            public const string UintGameID = "GameID";
            public const string StrUserName = "UserName";
            public const string StrHeadImageUrl = "HeadImageUrl";
            public const string StrCity = "StrCity";
            public const string DwGender = "DwGender";
            public const string StrBirthday = "StrBirthday";
            public const string StrRealName = "StrRealName";
            public const string StrPassPortID = "StrPassPortID";
            public const string LongEPGold = "lUserEPScore";
            public const string LongGold = "nScore";
        }
    }
}
