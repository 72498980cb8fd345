/*
 * Sends leaderboard scores, list requests and country changes, and passes replies to callbacks.
 * The constructor registers handlers for message IDs (2,5), (2,6) and (2,7), matching GameRank,
 * PlayerRankDataQuest and GameRankCountry. A (2,5) reply to an upload triggers a list request for
 * rankType, whose (2,6) reply becomes a GameRankList for afterGetResult. A (2,7) reply is read as
 * CountryBack and its ID goes to changeCountry.
 */
using Pelvevan.BallColliderBall;
using Pelvevan.Main;
using System;
using System.Collections.Generic;
using UnityEngine;
using NordeRen.Base;

public class RankConnect
{
    /// <summary>
    /// Chooses which ranking SendQuest requests, including the automatic request after an upload.
    /// </summary>
    public RankType rankType = RankType.DanGrading;

    /// <summary>
    /// Both nickname and country are read on each access from the player prefs of the
    /// BallColliderBall data entry.
    /// </summary>
    public string nickName { get {
            return GetNickName();
        }}

    public int countryID { get => GetCountryID(); }

    public Action<GameRankList> afterGetResult;
    public Action<int> changeCountry;

    public RankConnect()
    {
        FenraTra.Instance.DataNetMgr.RegisterListener(MessageID.MainID_Game, MessageID.SubID_RankSend, RankSendCallBack);
        FenraTra.Instance.DataNetMgr.RegisterListener(MessageID.MainID_Game, MessageID.SubID_RankQuest, RankQuestCallBack);
        FenraTra.Instance.DataNetMgr.RegisterListener(MessageID.MainID_Game, MessageID.SubID_RankSendCountryID, CountryCallBack);
    }

    /// <summary>
    /// 国家更换
    /// </summary>
    /// <param name="countryID"></param>
    public void SendCountryID(int? countryID = null)
    {
        // Null means use the country saved in player prefs.
        if (countryID == null)
        {
            countryID = this.countryID;
        }
        GameRankCountry msgQuest = new GameRankCountry(countryID.Value);
        FenraTra.Instance.DataNetMgr.Quest(msgQuest);
    }
    /// <summary>
    /// 请求列表
    /// </summary>
    public void SendQuest()
    {
        PlayerRankDataQuest msgQuest = new PlayerRankDataQuest((int)rankType);
        FenraTra.Instance.DataNetMgr.Quest(msgQuest);
    }

    /// <summary>
    /// Sends the score under the saved nickname; type defaults to Score, separate from rankType. A
    /// given countryID is sent as its own message after the score.
    /// </summary>
    public void SendRequest(float value, RankType type = RankType.Score, int? countryID = null)
    {
        GameRank msgQuest = new GameRank(nickName, (int)type, value);
        FenraTra.Instance.DataNetMgr.Quest(msgQuest);
        if (countryID != null)
        {
            SendCountryID(countryID);
        }
    }

    void RankQuestCallBack(byte[] data)
    {
        GameRankList rankList = JsonMessage.Deserialize<GameRankList>(data);
        afterGetResult?.Invoke(rankList);
    }

    /// <summary>
    /// The reply body is ignored, and the refresh uses rankType, not the uploaded type.
    /// </summary>
    void RankSendCallBack(byte[] data)
    {
        SendQuest();
    }
    
    void CountryCallBack(byte[] data)
    {
        CountryBack countryBack = JsonMessage.Deserialize<CountryBack>(data);

        changeCountry?.Invoke(countryBack.CountryID);
    }

    string GetNickName()
    {
        return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage.playerPrefsManage.nowSelfName;
    }

    int GetCountryID()
    {
        return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage.playerPrefsManage.stateID;
    }
}

/// <summary>
/// KindID is fixed at 1 and Machine carries the hashed device ID, as in the other two outgoing
/// messages.
/// </summary>
[MessageID(MessageID.MainID_Game, MessageID.SubID_RankQuest)]//请求
public class PlayerRankDataQuest : JsonMessage
{
    public int KindID;
    public string Machine;

    public int rankType;
    public PlayerRankDataQuest(int type)
    {
        KindID = 1;
        Machine = CommonTool.GetMachineID();
        this.rankType = type;
    }
}

[MessageID(MessageID.MainID_Game, MessageID.SubID_RankSend)]//上传数据
public class GameRank : JsonMessage
{
    public int KindID;
    public string Machine;
    public string NickName;
    public int RankType;
    public float Num;

    public GameRank(string nickname, int ranktype, float value)
    {
        KindID = 1;
        Machine = CommonTool.GetMachineID();
        this.NickName = nickname;
        this.RankType = ranktype;
        this.Num = value;
    }
}

[MessageID(MessageID.MainID_Game, MessageID.SubID_RankSendCountryID)]//上传国家
public class GameRankCountry : JsonMessage
{
    public int KindID;
    public string Machine;

    public int CountryID;

    public GameRankCountry(int country)
    {
        KindID = 1;
        Machine = CommonTool.GetMachineID();
        this.CountryID = country;
    }
}

/// <summary>
/// Has no MessageID and is only read from the (2,7) reply here.
/// </summary>
public class CountryBack : JsonMessage
{
    public int KindID;
    public string Machine;

    public int CountryID;

    public CountryBack()
    {

    }
}

/// <summary>
/// Holds the list entries plus the requesting user's own rank, name, score and country.
/// </summary>
public class GameRankList : JsonMessage
{
    public List<GameRankListInfo> list;
    public int UserRank;
    public string UserNickName;
    public float UserNum;
    public int UserCountryID;
}

public class GameRankListInfo : JsonMessage
{
    public int Rank;
    public string NickName;
    public float Num;
    public int CountryID;
    public string Machine;
}
