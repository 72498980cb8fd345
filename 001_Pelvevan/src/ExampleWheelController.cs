/*
 * Spins the rigidbody about its local X axis while an arrow key is held. Each frame it converts
 * the resulting spin into a clamped value for the _MotionAmount shader property.
 */
using UnityEngine;

/// <summary>
/// This script only exists to make the BallColliderBall rotate.
/// </summary>
public class ExampleWheelController : MonoBehaviour
{
    private Rigidbody m_Rigidbody;
    public float acceleration;
    public Renderer motionVectorRenderer;

    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    // Use this for initialization
    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises Unity's angular speed cap to 100 rad/s, the same figure used to scale
        // _MotionAmount.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // Up arrow gives negative X spin, hence the sign flip; e.g. -50 rad/s gives 0.5, clamped
        // to 0.25 below.
        float motionAmount = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
        }
    }
}
