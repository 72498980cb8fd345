/*
 * Test1 overrides Test_2 to log the base message first and then its own, both at error level.
 */
using UnityEngine;

public class Test1 : Test2
{
    public override void Test_2()
    {
        base.Test_2();
        Debug.LogError("Test1");
    }
}

public class Test2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public virtual void Test_2()
    {
        Debug.LogError("Test_2");
    }
}
