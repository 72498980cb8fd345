/*
 * Binary layouts of the login success and failure replies, written and read field by field through
 * the packet base's helpers. ToData and FromData walk the fields in the same order, so a written
 * packet reads back field for field. Both return the final Offset as the packet size.
 */
using PrireLor.Net;

namespace Pelvevan.Login
{
    public class CMD_MB_LogonSuccess : VPacketBase
    {
        public uint nIDUser;
        public uint nIDGame;
        public byte nGender;
        public ushort nIDGuild;
        /// <summary>
        /// Fixed-size buffers sized from Define; because they are readonly arrays, they are filled
        /// in place rather than replaced.
        /// </summary>
        public readonly char[] arrcAccounts = new char[Define.LEN_ACCOUNTS];
        public readonly char[] arrcNickName = new char[Define.LEN_NICKNAME];
        public readonly char[] arrcUnderWrite = new char[Define.LEN_UNDER_WRITE];
        public readonly byte[] arrcHeadImage = new byte[Define.MaxLenght_HeadImageURL];
        /// <summary>
        /// Number of meaningful bytes in arrnDataCustom, which may be at most its 10240-byte
        /// length.
        /// </summary>
        public ushort nSizeDataCustom;
        public readonly byte[] arrnDataCustom = new byte[Define.MaxLenght_UserDataCustom];
        public long nScore;
        public long nRoomCard;
        public long lUserEPScore;

        public override long ToData(byte[] arrcData, out long nSize)
        {
            // An oversize count writes nothing and reports size 0, e.g. a count of 20000 with a
            // 10240-byte buffer.
            if (nSizeDataCustom > arrnDataCustom.Length)
            {
                return nSize = 0;
            }
            Reset(arrcData, 0);
            DataPacket(nIDUser);
            DataPacket(nIDGame);
            DataPacket(nGender);
            DataPacket(nIDGuild);
            StringPacket(arrcAccounts);
            StringPacket(arrcNickName);
            StringPacket(arrcUnderWrite);
            AStringPacket(arrcHeadImage);
            DataPacket(nSizeDataCustom);
            ArrayPacket(arrnDataCustom, nSizeDataCustom);
            DataPacket(nScore);
            DataPacket(nRoomCard);
            DataPacket(lUserEPScore);
            return nSize = Offset;
        }

        public override long FromData(byte[] arrcData, long nSize)
        {
            Reset(arrcData, nSize);
            DataPacketed(ref nIDUser);
            DataPacketed(ref nIDGame);
            DataPacketed(ref nGender);
            DataPacketed(ref nIDGuild);
            StringPacketed(arrcAccounts);
            StringPacketed(arrcNickName);
            StringPacketed(arrcUnderWrite);
            AStringPacketed(arrcHeadImage);
            DataPacketed(ref nSizeDataCustom);
            // The count is checked after it is read and before the array, so a bad value stops
            // reading, returns 0 and leaves the later fields unread.
            if (nSizeDataCustom > arrnDataCustom.Length)
            {
                return 0;
            }
            ArrayPacketed(arrnDataCustom, nSizeDataCustom);
            DataPacketed(ref nScore);
            DataPacketed(ref nRoomCard);
            DataPacketed(ref lUserEPScore);
            return Offset;
        }
    }

    public class CMD_MB_LogonFailure : VPacketBase
    {
        /// <summary>
        /// Result code and text describing why the login failed.
        /// </summary>
        public int lResultCode;
        public readonly char[] szDescribeString = new char[Define.MaxLenght_ErrorDescirbe];

        public override long ToData(byte[] arrcData, out long nSize)
        {
            Reset(arrcData, 0);
            DataPacket(lResultCode);
            StringPacket(szDescribeString);
            return nSize = Offset;
        }

        public override long FromData(byte[] arrcData, long nSize)
        {
            Reset(arrcData, nSize);
            DataPacketed(ref lResultCode);
            StringPacketed(szDescribeString);
            return Offset;
        }
    }
}
