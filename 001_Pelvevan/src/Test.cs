/*
 * Turns the chase marker toward the main camera every frame, so it keeps facing the viewer.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    [SerializeField]
    GameObject chaseMarkObj; 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        chaseMarkObj.transform.LookAt(Camera.main.transform);
    }
}
