/*
 * Each network's asset listing of its ad units by type; the non-serialized used flag marks a unit
 * held by a live ADBase and is false at every start.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PrireLor.AD
{
    public abstract class ADConfig : ScriptableObject
    {
        [System.Serializable]
        public class ADStruct
        {
            public string adUnitId;
            [NonSerialized] public bool used;
        }
        public abstract IList GetADInfo(ADType type);
    }
}
