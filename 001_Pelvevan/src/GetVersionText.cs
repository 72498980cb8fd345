/*
 * Writes the app version into this object's Text, e.g. "V1.2_K1_P103".
 */
using UnityEngine;
using UnityEngine.UI;
using Pelvevan.Main;

public class GetVersionText : MonoBehaviour
{
    public Text text;
    private void Awake()
    {
        text = GetComponent<Text>();
        text.text = "V" + Application.version + "_K" + GameInfo.GameKind + "_P" + GameInfo.Platfrom;
    }
}
