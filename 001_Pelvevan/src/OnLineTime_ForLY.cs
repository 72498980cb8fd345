/*
 * Every timerCD seconds, sends an online-time event through ICMgr, tagged with a per-launch draw
 * ID kept in PlayerPrefs.
 */
using System.Collections.Generic;
using InformationCollection;
using UnityEngine;

public class OnLineTime_ForLY : MonoBehaviour
{

    ICMgr iCMgr;
    Dictionary<string, string> sendDic;

    public int timerCD = 10;
    int drawID;
    float timer;

    void Start()
    {
        iCMgr = ICMgr.Creat();

        sendDic = new Dictionary<string, string>();
        drawID = PlayerPrefs.GetInt("DrawID_ForLY", 1);
        sendDic["DrawID"] = drawID.ToString();

        sendDic["OnlineTime"] = timerCD.ToString();

        // Stored in sendDic before incrementing, so this run reports the old value; the first
        // launch reports 1.
        PlayerPrefs.SetInt("DrawID_ForLY", ++drawID);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= timerCD)
        {
            SendToLY();
            timer = 0;
        }
    }

    void SendToLY()
    {
        iCMgr.SendEvent("Public_OnlineTime_WL", sendDic, IcSdkEnum.WGR);
    }
}
