/*
 * Two enums: how much is logged, and the severity of a message.
 */
using UnityEngine;

namespace XAsset
{
    public enum LogMode
    {
        All,
        JustErrors,
    }

    public enum LogType
    {
        Info,
        Warning,
        Error,
    }
}
