/*
 * Serialized form of the ad layer's config, read from downloaded or bundled JSON. ADInfo maps each
 * config Id to a network number, which is cast to ADMgrType, and to an ad unit id; RuleInfo groups
 * those config Ids under a rule id with a cooldown in seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace PrireLor.AD
{
    public class ADCenterConfig : ScriptableObject
    {
        public List<ADStruct> ADInfo = new List<ADStruct>();
        public List<RuleStruct> RuleInfo = new List<RuleStruct>();
        public void SetValue(ADCenterConfig d)
        {
            this.ADInfo = d.ADInfo;
            this.RuleInfo = d.RuleInfo;
        }
        [System.Serializable]
        public class ADStruct
        {
            public int Id;
            public int ADMgrType;
            public string ADId;
        }
        [System.Serializable]
        public class RuleStruct
        {
            public int Id;
            public float PlayDur;
            public List<int> Ads = new List<int>();
        }
    }
}
