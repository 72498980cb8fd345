/*
 * Renders a prop as a see-through trigger that balls pass through. It turns fully opaque while the
 * player's own ball is inside it and goes back to 45 percent alpha when that ball leaves.
 */
using System;
using UnityEngine;
using Pelvevan.Main;
using Random = UnityEngine.Random;

namespace Pelvevan.BallColliderBall{
    /// <summary> 透明蓝 </summary>
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(Rigidbody))]
    public class LucencyProp : MonoBehaviour
    {
        [SerializeField] private BoxCollider boxCollider;
        private Renderer renderer;

        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        private void Start()
        {
            renderer = GetComponent<Renderer>();
            // Freezing the body and making the box a trigger means balls pass through it instead
            // of pushing it.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            boxCollider.isTrigger = true;

            // Reading renderer.material gives this object its own material instance, so the shader
            // and colour changes affect no other prop sharing the asset.
            renderer.material.shader = Shader.Find("Legacy Shaders/Transparent/Cutout/Soft Edge Unlit");
            renderer.material.SetColor(("_Color"), new Color(1f, 1f, 1f, 0.45f));
       
        }
     
        void OnTriggerEnter(Collider collision)
        {
            // Compares against the player's ball only, so AI balls never change the alpha.
            if (collision.gameObject != ballGameManage.ballPlayerInput.gameObject)
            {
                return;
            }

            renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
            
        }

        void OnTriggerExit(Collider collision)
        {
            if (collision.gameObject != ballGameManage.ballPlayerInput.gameObject)
            {
                return;
            }
            renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 0.45f));

        }
      

    }
}
