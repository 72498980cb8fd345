/*
 * Callback objects for HttpQuest that turn downloaded bytes into a typed result and pass it, or an
 * error text, to optional delegates. The base class yields default(T). The subclasses return the
 * raw bytes, a string decoded as UTF-8, or LitJson JsonData parsed from that string.
 */
using System.Text;
using LitJson;
namespace PrireLor.Common
{
    public class WebCallBackNS<T> : IWebCallBack
    {
        protected System.Action<string, T> onDataBack;
        protected System.Action<string, string> onError;

        public WebCallBackNS(System.Action<string, T> databack, System.Action<string, string> errorback)
        {
            onDataBack = databack;
            onError = errorback;
        }

        /// <summary>
        /// Errors pass through ConvertError, which subclasses can override; the base returns the
        /// text unchanged.
        /// </summary>
        public virtual void Error(string url, string e)
        {
            CallError(url, ConvertError(e));
        }

        public virtual void Send(string url, byte[] d)
        {
            CallData(url, ConvertData(d));
        }

        public void CallError(string url, string e)
        {
            if (onError != null)
            {
                onError(url, e);
            }
        }

        /// <summary>
        /// Public so that a result already converted, such as one from HttpQuestCache, can be
        /// delivered without converting again; a null delegate makes the call do nothing.
        /// </summary>
        public void CallData(string url, T d)
        {
            if (onDataBack != null)
            {
                onDataBack(url, d);
            }
        }

        public virtual T ConvertData(byte[] d)
        {
            return default(T);
        }

        public virtual string ConvertError(string e)
        {
            return e;
        }

        #region tools
        protected static string ByteArr2Str(byte[] d)
        {
            return Encoding.UTF8.GetString(d);
        }

        protected static JsonData ByteArr2Json(byte[] d)
        {
            // Parse errors from JsonMapper are not caught here and reach whoever called Send.
            return JsonMapper.ToObject(ByteArr2Str(d));
        }
        #endregion
    }

    public class WebCallBackBYS : WebCallBackNS<byte[]>
    {

        public WebCallBackBYS(System.Action<string, byte[]> databack, System.Action<string, string> errorback) : base(databack, errorback)
        {
        }

        public override byte[] ConvertData(byte[] d)
        {
            return d;
        }
    }

    public class WebCallBackSS : WebCallBackNS<string>
    {
        public WebCallBackSS(System.Action<string, string> databack, System.Action<string, string> errorback) : base(databack, errorback)
        {
        }

        public override string ConvertData(byte[] d)
        {
            return ByteArr2Str(d);
        }
    }

    public class WebCallBackJS : WebCallBackNS<JsonData>
    {
        public WebCallBackJS(System.Action<string, JsonData> databack, System.Action<string, string> errorback) : base(databack, errorback)
        {
        }

        public override JsonData ConvertData(byte[] d)
        {
            return ByteArr2Json(d);
        }
    }
}
