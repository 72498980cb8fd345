/*
 * Adjusts the force and contact point of a ball collision. Callers pass the explosion force and
 * contact position by ref, and each method adds its own term. The terms are an angle-based force
 * from configured bands, skin bonuses, a one-shot random boost when the enemy is in its quickness
 * state, a fixed boost plus a moved contact point for a flying enemy, and the player's saved
 * additional force.
 */
using System;
using Pelvevan.Main;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BallForceManage
    {
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        
        /// <summary>
        /// Bands are half-open [min, max) and are tested in order, 170–360 first. For example, 15
        /// falls in the 15–30 band. An angle below 0, or 360 or above, matches no band and yields
        /// 0.
        /// </summary>
        public float GetAngleForce(float clnAngle)
        {
            float angleForce = 0;
            if (Between(clnAngle, 170, 360))
                angleForce = ballGameManage.ballData.angle_170_180_Force;
            else if (Between(clnAngle, 0, 15))
                angleForce = ballGameManage.ballData.angle_0_15_Force;
            else if (Between(clnAngle, 15, 30))
                angleForce = ballGameManage.ballData.angle_15_30_Force;
            else if (Between(clnAngle, 30, 60))
                angleForce = ballGameManage.ballData.angle_30_60_Force;
            else if (Between(clnAngle, 60, 90))
                angleForce = ballGameManage.ballData.angle_60_90_Force;
            else if (Between(clnAngle, 90, 170))
                angleForce = ballGameManage.ballData.angle_90_170_Force;
            
            return angleForce;
        }
        public void AddSkinForce(BallInputBase enemyInput,ref float explosionForce,BallDataSystem dataSystem)
        {
            // Integer division: a skinForceAddition of 25 adds 2, and any value under 10 adds
            // nothing.
            explosionForce += enemyInput.dataSystem.skinForceAddition/10;
            explosionForce -= dataSystem.skinStabilizationAddition/10;
        }
        public void AddQuicknessForce(BallInputBase enemyInput,ref float explosionForce,ref Vector3 clnPos)
        {
            if (!enemyInput.isQuickness)
            {
                return;
            }
            
            // The flag is cleared here, so the quickness boost applies to one collision only.
            enemyInput.isQuickness = false;
            explosionForce += UnityEngine.Random.Range(0, 20);
            // Integer Range(0, 100) returns 0–99, so 16 of the 100 outcomes (0–15) flatten the
            // contact height to 0.
            clnPos.y = UnityEngine.Random.Range(0, 100) <= 15 ? 0f : clnPos.y;
        }
        public void AddHighForce(BallInputBase enemyInput,ref float explosionForce,ref Vector3 clnPos)
        {
            //Fly
            if (!enemyInput.isFly)
            {
                return;
            }
            
            explosionForce += 10;
            Transform enemyTrans = enemyInput.transform;
            Vector3 enemyPos = enemyTrans.position;
            float localScaleY = enemyTrans.localScale.y;
            // The contact height is set to half the enemy's Y scale, and the point is then pushed
            // toward the enemy by localScaleY along the contact-to-enemy direction.
            clnPos.y = localScaleY * 0.5f;
            Vector3 dir = (enemyPos - clnPos).normalized;
            // For a nearly vertical direction, both horizontal parts become ±localScaleY and the
            // vector is not normalized again. Example: dir (0, 1, 0) with scale 2 becomes (2, 1,
            // 2), moving clnPos by (4, 2, 4).
            if (Mathf.Abs(dir.x) <= 0.3f && Mathf.Abs(dir.z) <= 0.3f)
            {
                dir.x = dir.x >= 0 ? localScaleY : -localScaleY;
                dir.z = dir.z >= 0 ? localScaleY : -localScaleY;
            }
            
            clnPos += dir* localScaleY;
        }
        
        /// <summary>
        /// isIncrease picks the sign of the playerAdditionalForce term; BallAIInput passes true.
        /// </summary>
        public void AddPlayForce(ref float explosionForce,bool isIncrease)
        {
            int playForce = ballGameManage.playerPrefsManage.playerAdditionalForce;
            if (isIncrease)
            {
                explosionForce += playForce;
            }
            else
            {
                explosionForce -= playForce;
            }
        }
        
        private bool Between(float num, float min, float max)
        {
            return num >= min && num < max;
        }
    }
}
