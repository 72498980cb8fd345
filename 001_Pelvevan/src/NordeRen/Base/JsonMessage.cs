/*
 * A message whose data is its public fields as UTF-8 JSON.
 */
using System.Text;
using Newtonsoft.Json;

namespace NordeRen.Base
{
    /// <summary>
    /// JsonConvert.SerializeObject uses the object's runtime type, so the public fields of the
    /// subclass are written as well as those declared on JsonMessage.
    /// </summary>
    public class JsonMessage : IMessage
    {
        public void ToData(out byte[] d)
        {
            d = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this));
        }

        public void FromData(byte[] d)
        {
            // PopulateObject fills this existing instance, so fields that are absent from the JSON
            // keep their current values.
            JsonConvert.PopulateObject(Encoding.UTF8.GetString(d), this);
        }

        public static T Deserialize<T>(byte[] data) where T : JsonMessage, new()
        {
            var message = new T();
            message.FromData(data);
            return message;
        }
    }
}
