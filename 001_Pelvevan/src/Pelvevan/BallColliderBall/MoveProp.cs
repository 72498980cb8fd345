/*
 * Lets a loose physics prop be knocked away with a push that grows with the speed of the ball that
 * hits it.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelvevan.BallColliderBall{
    /// <summary> 移动道具 </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class MoveProp : MonoBehaviour
    {
        private Rigidbody _selfRigidbody;
        private Rigidbody selfRigidbody => _selfRigidbody ?? GetComponent<Rigidbody>();

        [SerializeField] private float moveSpeed = 5;

        private void Start()
        {
            selfRigidbody.constraints = RigidbodyConstraints.None;
        }

        private void OnCollisionEnter(Collision collision)
        {
            //  碰撞到的是小球
            if (collision.transform.tag != BallConst.Tag_Player) return;
            //  施加爆炸力
            float multiplyingPower = collision.gameObject.GetComponent<BallInputBase>().rigbody.velocity.magnitude * 0.5f;
            Vector3 explosionPos = collision.contacts[0].point;
            selfRigidbody.AddExplosionForce(moveSpeed * multiplyingPower, explosionPos, 0, 0, ForceMode.Impulse);
        }
    }
}
