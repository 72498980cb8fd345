/*
 * A delegate that maps a bundle name to a replacement data path string.
 */
using UnityEngine;

namespace XAsset
{
    public delegate string OverrideDataPathDelegate(string bundleName);
}
