// Stand-in for the analytics SDKs behind InformationCollection's adapters (not a real analytics
// service): nothing leaves the machine; each service started and each event sent is written to the
// log (Debug.Log), named after the service.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Analytics
{
    public class AnalyticsService
    {
        public string Name { get; private set; }

        public AnalyticsService(string name)
        {
            Name = name;
        }

        public void Init(string appKey)
        {
            Debug.Log("[Analytics:" + Name + "] Init " + appKey);
        }

        /// <summary>Logs "[Analytics:NAME] event {k=v, ...}"; parameters may be null.</summary>
        public void LogEvent(string eventName, IDictionary<string, string> parameters)
        {
            var sb = new StringBuilder("[Analytics:").Append(Name).Append("] ").Append(eventName);
            if (parameters != null && parameters.Count > 0)
            {
                sb.Append(" {");
                bool first = true;
                foreach (var kv in parameters)
                {
                    if (!first) sb.Append(", ");
                    sb.Append(kv.Key).Append('=').Append(kv.Value);
                    first = false;
                }
                sb.Append('}');
            }
            Debug.Log(sb.ToString());
        }
    }
}
