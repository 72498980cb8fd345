/*
 * Shows an intro image for 1.5 seconds after Start, then loads the scene named Main.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Pelvevan.Main;

public class PlayImage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("OnClose", 1.5f);
    }

    private void OnClose()
    {
        SceneManager.LoadScene("Main");
    }
}
