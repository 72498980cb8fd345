/*
 * Sets up a vehicle model attached to a ball: it creates a hidden smoke-trail effect at the tail,
 * shows or hides direction arrows, and copies the model's colliders onto a controlling object.
 */
using DG.Tweening;
using UnityEngine;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    public class BallCar : MonoBehaviour
    {
        public Transform tailPos;
        [System.NonSerialized] public GameObject smogTrailObj;
        public Animator carAnim;
        [SerializeField] private GameObject arrowsObj;

        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        public void Init(bool isShowArrows)
        {
            // The trail is created as a child of tailPos, moved onto it, and kept inactive until
            // something else turns it on.
            smogTrailObj = ballGameManage.CreateGameObj(BallConst.EffectSmogTW, tailPos.gameObject);
            smogTrailObj.transform.localPosition = Vector3.zero;
            smogTrailObj.SetActive(false);
            arrowsObj.SetActive(isShowArrows);
        }

        /// <summary>
        /// 子物体碰撞体复制到父物体上
        /// </summary>
        /// <param name="ctrObj"></param>
        public void InitCollider(GameObject ctrObj)
        {
            // Each collider found on this object or its children is copied to ctrObj and then
            // disabled, so collisions are handled on ctrObj only.
            foreach (var cldA in base.GetComponentsInChildren<SphereCollider>())
            {
                SphereCollider cldB = ctrObj.AddComponent<SphereCollider>();
                cldA.enabled = false;
                cldB.radius = cldA.radius;
                // Only the child's local position is added to the center; the child's rotation and
                // scale do not carry over to the copy.
                cldB.center = cldA.center + cldA.transform.localPosition;
            }
            foreach (var cldA in this.GetComponentsInChildren<BoxCollider>())
            {
                BoxCollider cldB = ctrObj.AddComponent<BoxCollider>();
                cldA.enabled = false;
                cldB.size = cldA.size;
                cldB.center = cldA.center + cldA.transform.localPosition;
            }
        }
    }
}
