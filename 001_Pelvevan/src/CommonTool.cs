/*
 * Static helpers for device and network facts plus hashing and conversion. IP lookups take the
 * first IPv4 address of the host name. Operator and phone brand come from a separate SDK
 * singleton. The machine ID is an MD5 of Unity's device identifier, computed once and cached.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using System.Net;
using System.Net.Sockets;

public static class CommonTool
{

    public static UInt32 GetIP()
    {
        IPAddress localIP = null;
        IPAddress[] localHost = Dns.GetHostAddresses(Dns.GetHostName());
        foreach (IPAddress ip in localHost)
        {
            if (AddressFamily.InterNetwork.Equals(ip.AddressFamily))
            {
                localIP = ip;
                break;
            }
        }
        byte[] arr = localIP.GetAddressBytes();
        return BitConverter.ToUInt32(arr, 0);
    }
    #region 获取网络运营商
    public static string LocalIPAddress()
    {
        IPAddress localIP = null;
        IPAddress[] localHost = Dns.GetHostAddresses(Dns.GetHostName());
        foreach (IPAddress ip in localHost)
        {
            if (AddressFamily.InterNetwork.Equals(ip.AddressFamily))
            {
                localIP = ip;
                break;
            }
        }

        return localIP.ToString();
    }

    //获取网络运营商。
    public static string GetOperators()
    {
        return PrireLor.SDK.MIBERIX.Ins.GetOperators();
    }
    #endregion

    #region 获取操作系统版本
    //获取操作系统版本。 
    public static string GetOsVersion()
    {
        return SystemInfo.operatingSystem;
    }
    #endregion

    #region 获取手机品牌

    //获取手机品牌。
    public static string GetPhoneBrand()
    {
        return PrireLor.SDK.MIBERIX.Ins.GetPhoneBrand();
    }
    #endregion


    #region 获取机器的ID
    static string __MachineID;
    /// <summary>
    /// 获取机器的ID
    /// </summary>
    /// <returns></returns>
    public static string GetMachineID()
    {
        // Hashed on the first call only; later calls return the cached string.
        if (__MachineID == null)
            __MachineID = CommonTool.GetMD5String(SystemInfo.deviceUniqueIdentifier);
        return __MachineID;
    }
    #endregion

    #region 获取设备类型
    // 获取设备类型
    public static byte GetDeviceType()
    {
        return Pelvevan.Login.Define.DEVICE_TYPE_ANDROID;
    }
    #endregion

    #region Md5 加密程序
    public static string GetMD5String(string strText)
    {
        // ASCII encoding turns non-ASCII characters into '?' before hashing; output is 32
        // lowercase hex characters, two per byte.
        byte[] b = System.Text.Encoding.ASCII.GetBytes(strText);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashValue = md5.ComputeHash(b);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hashValue.Length; i++)
        {
            sb.AppendFormat("{0:x2}", hashValue[i]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 字节流转为字符串
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="istrim"></param>
    /// <returns></returns>
    public static string ByteToString(Byte[] bytes, bool istrim = false)
    {
        // With istrim, characters invalid in paths, NUL included, are trimmed from both ends,
        // removing zero padding of fixed-size buffers.
        ASCIIEncoding AsciiEncoding = new System.Text.ASCIIEncoding(); string tempStr = AsciiEncoding.GetString(bytes); if (istrim) 
        {
            tempStr = tempStr.Trim(Path.GetInvalidPathChars());
        }
        return tempStr;
    }

    #endregion

    /// <summary>
    /// 提供纹理的压缩打包程序
    /// </summary>
    /// <param name="source"></param>
    /// <param name="targetW"></param>
    /// <param name="targetH"></param>
    /// <returns></returns>
    public static Texture2D ScaleTexure(UnityEngine.Texture2D source, int targetW, int targetH)
    {
        // Equal sizes return the source itself, not a copy. Otherwise each target pixel samples
        // bilinearly at j/width, i/height, e.g. column 2 of 4 samples u 0.5.
        if (source.width == targetW && source.height == targetH) return source;
        Texture2D dest = new Texture2D(targetW, targetH, source.format, false);
        for (int i = 0; i < dest.height; i++)
        {
            for (int j = 0; j < dest.width; j++)
            {
                Color c = source.GetPixelBilinear((float)j / (float)dest.width, (float)i / (float)dest.height);
                dest.SetPixel(j, i, c);
            }
        }
        dest.Apply();
        return dest;
    }
}
