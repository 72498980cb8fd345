/*
 * Adapts the shared ball input for computer-controlled balls. Each lifecycle hook runs the base
 * step first, then adds AI work: it starts or revives the BallAI component, shows or hides this
 * chair's name label, and adds the player's extra force to hits.
 */
using Pelvevan.Main;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BallAIInput : BallInputBase
    {
        protected override void InitInputMode()
        {
            base.InitInputMode();
            gameObject.GetComponent<BallAI>().InitAI();
        }
        protected override void InitBallCar()
        {
            base.InitBallCar();
            ballCar.Init(false);
            ballCar.InitCollider(gameObject);
        }

        protected override void Revive()
        {
            base.Revive();
            //ai的复活
            gameObject.GetComponent<BallAI>().Revive();
            uiBallGame.GetUiNameObj(dataSystem.chairID).SetActive(true);
        }

        protected override void OnDie()
        {
            base.OnDie();
            uiBallGame.GetUiNameObj(dataSystem.chairID).SetActive(false);
        }
        
        protected override void AddExtraForce(BallInputBase enemyInput, ref float explosionForce)
        {
            base.AddExtraForce(enemyInput, ref explosionForce);
            // Passes true, so the player's saved additional force is added to this hit's explosion
            // force rather than subtracted.
            ballGameManage.forceManage.AddPlayForce(ref explosionForce, true);
        }
    }
}
