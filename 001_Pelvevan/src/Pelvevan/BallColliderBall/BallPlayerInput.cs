/*
 * Specializes the ball for the local player. It registers itself as the manager's player ball,
 * turns joystick input into joystickDir, and moves its own camera, whose distance grows with the
 * ball's diameter. Its overrides add player-only feedback on top of the base behaviour: audio,
 * vibration, UI counters and lifetime statistics. Its GameOver ends the match through the manager;
 * a first-place finish also pauses play, shows a crown and pulls the map's remaining currency to
 * the player.
 */
using System;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BallPlayerInput : BallInputBase
    {
        [SerializeField]
        private GameObject crownObj;

        [SerializeField]
        private Camera selfCamera;

        /// <summary>
        /// Captured once in InitCamera; SyncCameraPos scales it by the ball's size.
        /// </summary>
        private Vector3 cameraOffset;

        public override void Init(int chairID)
        {
            base.Init(chairID);

            InitCamera();
        }

        /// <summary>
        /// Runs after base.Init has placed the ball, so the offset is measured at the spawn point.
        /// Reparenting to the scene detaches the camera from the ball's rotation and scale, so from
        /// then on only SyncCameraPos moves it.
        /// </summary>
        private void InitCamera()
        {
            var camTf = selfCamera.transform;

            this.cameraOffset = transform.position - camTf.position;

            camTf.parent = ballGameManage.gameScene.transform;
        }

        protected override void InitMoveSpeed()
        {
            base.InitMoveSpeed();

            // Only Award mode adds awardLevelMoveSpeed on top of the base speed.
            if (ballGameManage.gameModeTypeEnum != GameModeTypeEnum.Award)
                return;
            moveSpeed += ballGameManage.ballData.awardLevelMoveSpeed;
        }

        protected override void ActivityAtFixedUpdate()
        {
            base.ActivityAtFixedUpdate();

            SyncCameraPos();
        }

        private void SyncCameraPos()
        {
            var ballData = ballGameManage.ballData;

            // Example: diameter 2, ballMaxScale 4 and ballMaxCameraDistance 3 give 1.5, pulling
            // the camera out to 1.5 times the spawn offset. The floor of 1 keeps it from moving
            // closer than the spawn offset.
            var camDis = dataSystem.diameter / ballData.ballMaxScale * ballGameManage.ballData.ballMaxCameraDistance;

            camDis = camDis <= 1 ? 1 : camDis;


            // A factor of 0.3 per physics step moves the camera 30% of the remaining distance each
            // FixedUpdate.
            selfCamera.transform.position = Vector3.Lerp(
                selfCamera.transform.position,
                transform.position - (this.cameraOffset * camDis),
                0.3f);
        }

        protected override void InitBallCar()
        {
            base.InitBallCar();

            ballCar.Init(true);
            ballCar.InitCollider(gameObject);
        }

        /// <summary>
        /// Called only when the game is not paused, so match time stops while paused. The speed
        /// label shows the raw velocity magnitude.
        /// </summary>
        protected override void UpdateTotalSeconds()
        {
            base.UpdateTotalSeconds();

            ballGameManage.totalSeconds += Time.deltaTime;

            uiBallGame.speedText.text = rigbody.velocity.magnitude.ToString();
        }

        protected override void GameOverAtUpdate()
        {
            base.GameOverAtUpdate();

            // After game over, the ball is held at the pose synced during the previous frame.
            transform.position = dataSystem.pos;
            transform.rotation = dataSystem.rotate;
        }

        protected override void KillEnemy(BallDataSystem dieDataSystem)
        {
            base.KillEnemy(dieDataSystem);

            uiBallGame.UpdateKillText(dataSystem.killNum);

            uiBallGame.PlayContinuousKillUiAnim(dataSystem.continuousKillNum);

            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.Kill, false, ".mp3");

            var playerPrefsManage = ballGameManage.playerPrefsManage;
            playerPrefsManage.allKillNumber++;
            playerPrefsManage.dailyKillNumber++;
        }

        /// <summary>
        /// Runs inside base.Init, so the player is registered and isGameOver is reset before the
        /// ranking update at the end of Init. Assigning the shared onPressing replaces any earlier
        /// handler.
        /// </summary>
        protected override void InitInputMode()
        {
            base.InitInputMode();

            ballGameManage.ballPlayerInput = this;
            ballGameManage.isGameOver = false;

            JoystickParent.onPressing = (v, o) =>
            {
                // Example: stick input (0.3,0.4) becomes (0.6,0,0.8). A zero stick is ignored, so
                // the ball keeps driving in its last direction.
                var dir = new Vector3(v.x, 0, v.y);

                dir = dir.normalized;

                if (dir == Vector3.zero)
                    return;

                joystickDir = dir;
            };
        }

        protected override void OnCollisionCarEnterDispose()
        {
            base.OnCollisionCarEnterDispose();

            // Vibration depends on the player's isOnShake setting; the sound and statistics always
            // run.
            if (ballGameManage.playerPrefsManage.isOnShake)
                MMVibrationManager.Haptic(HapticTypes.Selection);

            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.Collder, false, ".mp3");

            var playerPrefsManage = ballGameManage.playerPrefsManage;
            playerPrefsManage.dailyCollisionNumber++;
            playerPrefsManage.allCollisionNumber++;
        }

        protected override void AddExtraForce(BallInputBase enemyInput, ref float explosionForce)
        {
            base.AddExtraForce(enemyInput, ref explosionForce);

            ballGameManage.forceManage.AddPlayForce(ref explosionForce, false);
        }

        protected override void OnTriggerEnterCurrencyDispose(SingleMapCurrency singleMapCurrency)
        {
            base.OnTriggerEnterCurrencyDispose(singleMapCurrency);

            // Shows running totals that the base class has already updated for this pickup.
            switch (singleMapCurrency.CurrencyProportionInfo.currencyTypeEnum)
            {
                case CurrencyTypeEnum.Gold:
                    uiBallGame.UpdateGoldText(dataSystem.addRealGoldGroundNum);
                    break;

                case CurrencyTypeEnum.Diamond:
                    uiBallGame.UpdateDiamondText(dataSystem.addRealDiamondGroundNum);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.SceneGold, false, ".mp3");
        }

        protected override void OnDie()
        {
            base.OnDie();

            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.Water, false, ".mp3");

        }

        /// <summary>
        /// The flag is checked before base sets it, so only the first call does anything. First
        /// place pauses play, which also pins every ball in its Update. The sound is delayed by
        /// 0.75, the same duration given to the currency animation.
        /// </summary>
        public override void GameOver(bool isWin)
        {
            if (ballGameManage.isGameOver)
                return;

            base.GameOver(isWin);

            if (dataSystem.ranking == 1)
            {
                ballGameManage.isPause = true;

                crownObj.SetActive(true);

                PlayGameOverCurrencyAnim();

                StartCoroutine(Tool.DelayFunction(0.75f, () =>
                {
                    ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.SceneGolds, false, ".mp3");
                }));
            }

            ballGameManage.GameOver(isWin);
        }

        /// <summary>
        /// Coins already under the player are skipped. Each remaining coin is added to the gold
        /// list and gold total. The last argument alternates between true and false through
        /// goldCount.
        /// </summary>
        private void PlayGameOverCurrencyAnim()
        {
            if (ballGameManage.gameModeTypeEnum == GameModeTypeEnum.Award)
                return;

            var currencys = ballGameManage.gameScene.singleMapCurrencys;

            var goldCount = 0;

            foreach (var item in currencys)
            {
                if (item.transform.parent == transform)
                    continue;

                item.PlayGameOverCurrencyAnim(transform.position, 0.75f, true, 1, goldCount++ % 2 == 0);

                dataSystem.singleMapGolds.Add(item);
                dataSystem.addRealGoldGroundNum += item.CurrencyProportionInfo.realAddCurrencyNum;

            }

            uiBallGame.UpdateGoldText(dataSystem.addRealGoldGroundNum);
        }

        protected override void OnQuickness()
        {
            base.OnQuickness();

            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.Sprint, false, ".mp3");
        }

        protected override void OnFly()
        {
            base.OnFly();
            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.Fly, false, ".mp3");
        }
    }
}
