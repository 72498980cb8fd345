/*
 * Login screen that plays a loading bar and then logs in as a visitor. OnEnable registers handlers
 * for the success and failure replies and OnDisable removes them. Start fills the bar over one
 * second and then sends the visitor request, unless a user ID is already stored. On success, the
 * reply fields and the protobuf-encoded custom data are copied into the shared data center, the
 * bar is filled again, and the login game switches to the hall.
 */
using DG.Tweening;
using Pelvevan.Main;
using ProtobufLogin;
using UnityEngine.UI;
using PrireLor.Net;
using PrireLor.UI;

namespace Pelvevan.Login
{
    public class UILogin : UIBase
    {
        public Image img_Loding;
        GameMainLogin mainLogin;

        void Awake()
        {
            // GameMainLogin registers itself before its OnInte creates this screen, so the lookup
            // finds it.
            mainLogin = FenraTra.Instance.DataCenter.Get<GameMainLogin>("Login");
        }
        void Start()
        {
            img_Loding.DOFillAmount(1f, 1f).SetEase(Ease.InQuint).OnComplete(SendMobileVisitorLoginRequest);
        }
        void OnEnable()
        {
            // Reset to empty each time the screen is shown.
            img_Loding.fillAmount = 0f;
            mainLogin.NetMgr.RegisterRequest(NetMessages.MDM_MB_LOGON, NetMessages.SUB_MB_LOGON_SUCCESS, enSocketType.Login, OnMobileLogonSuccess);
            mainLogin.NetMgr.RegisterRequest(NetMessages.MDM_MB_LOGON, NetMessages.SUB_MB_LOGON_FAILURE, enSocketType.Login, OnMobileLogonFailure);
        }
        void OnDisable()
        {
            mainLogin.NetMgr.UnRegisterRequest(NetMessages.MDM_MB_LOGON, NetMessages.SUB_MB_LOGON_SUCCESS, enSocketType.Login, OnMobileLogonSuccess);
            mainLogin.NetMgr.UnRegisterRequest(NetMessages.MDM_MB_LOGON, NetMessages.SUB_MB_LOGON_FAILURE, enSocketType.Login, OnMobileLogonFailure);
        }
        void OnMobileLogonFailure(byte[] data)
        {
            Packet.Deserialize<CMD_MB_LogonFailure>(data, -1);
        }
        void OnMobileLogonSuccess(byte[] data)
        {
            CMD_MB_LogonSuccess logon = Packet.Deserialize<CMD_MB_LogonSuccess>(data, -1);
            var dataCenter = FenraTra.Instance.DataCenter;
            dataCenter.Set(Define.UserDefineKey.UintUserID, logon.nIDUser);
            dataCenter.Set(Define.UserDefineKey.UintGameID, logon.nIDGame);
            // Names arrive as fixed-size char buffers padded with NUL characters, so the trailing
            // NULs are trimmed.
            dataCenter.Set(Define.UserDefineKey.StrUserName, new string(logon.arrcNickName).TrimEnd('\0'));
            dataCenter.Set(Define.UserDefineKey.StrHeadImageUrl, CommonTool.ByteToString(logon.arrcHeadImage, true));
            dataCenter.Set(Define.UserDefineKey.LongEPGold, logon.lUserEPScore);
            dataCenter.Set(Define.UserDefineKey.LongGold, logon.nScore);
            dataCenter.Set(Define.UserDefineKey.StrAccounts, new string(logon.arrcAccounts).TrimEnd('\0').Trim());
            dataCenter.Set(Define.UserDefineKey.StrPassword, new string(logon.arrcAccounts).TrimEnd('\0').Trim());
            // Only the first nSizeDataCustom bytes of the buffer are parsed, e.g. 120 out of
            // 10240.
            PBF_MB_CustomUserDataInfo custom = PBF_MB_CustomUserDataInfo.Parser.ParseFrom(logon.arrnDataCustom, 0, logon.nSizeDataCustom);
            dataCenter.Set(Define.UserDefineKey.StrCity, custom.StrCity);
            dataCenter.Set(Define.UserDefineKey.DwGender, custom.DwGender);
            dataCenter.Set(Define.UserDefineKey.StrBirthday, custom.StrBirthday);
            dataCenter.Set(Define.UserDefineKey.StrRealName, custom.StrRealName);
            dataCenter.Set(Define.UserDefineKey.StrPassPortID, custom.StrPassPortID);
            // The bar is already full from Start, so refilling it to 1 only adds a one-second
            // delay before the switch.
            img_Loding.DOFillAmount(1f, 1f).SetEase(Ease.InQuint).OnComplete(OnLoadingEnd);
        }
        void OnLoadingEnd()
        {
            mainLogin.GoTo("Hall");
        }
        void SendMobileVisitorLoginRequest()
        {
            // A stored user ID means a login has already happened, so no request is sent.
            if (FenraTra.Instance.DataCenter.Get<object>(Define.UserDefineKey.UintUserID) != null) return;
            var packet = new PBPacket<PBF_MB_LogonVistor>();
            packet.Value.WModuleID = 65535u;
            packet.Value.DwPlazaVersion = 0u;
            packet.Value.NVersionRes = 0u;
            packet.Value.CbDeviceType = CommonTool.GetDeviceType();
            // Account gets the first 30 characters of the machine ID, while MachineID carries the
            // whole value.
            packet.Value.Account = CommonTool.GetMachineID().Substring(0, 30);
            packet.Value.MachineID = CommonTool.GetMachineID();
            packet.Value.IDChannel = 10;
            packet.Value.NTypeTelecom2 = 1;
            packet.Value.ClientAddr = CommonTool.GetIP();
            mainLogin.NetMgr.SendPacket(packet, NetMessagesPBF.C_MDM_MB_LOGON, NetMessagesPBF.C_SUB_MB_LOGON_VISTOR, enSocketType.Login);
        }
    }
}
