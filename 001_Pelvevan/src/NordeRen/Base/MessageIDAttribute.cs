/*
 * Names the main and sub ID that a JsonMessage is sent under, as [MessageID(main, sub)].
 */
using System;

namespace NordeRen.Base
{
    [AttributeUsage(AttributeTargets.Class)]
    public class MessageIDAttribute : Attribute
    {
        public uint MainID { get; private set; }
        public uint SubID { get; private set; }

        public MessageIDAttribute(uint mainID, uint subID)
        {
            MainID = mainID;
            SubID = subID;
        }
    }
}
