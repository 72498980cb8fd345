/*
 * Writes the app version into this object's Text, e.g. "V1.2_K1_P103".
 */
using UnityEngine;
using UnityEngine.UI;

public class GetVersionText : MonoBehaviour
{
    public Text text;
    private void Awake()
    {
        text = GetComponent<Text>();
        text.text = "V" + Application.version + "_K" + 1 + "_P" + 103;
    }
}
