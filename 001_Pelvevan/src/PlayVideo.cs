/*
 * After Start, waits the assigned video's length in seconds, then loads the Main scene without
 * checking playback state.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using Pelvevan.Main;

public class PlayVideo : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    private bool isFinsh;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("OnClose",(float)videoPlayer.length);
    }

    private void OnClose()
    {
        SceneManager.LoadScene("Main");
    }
}
