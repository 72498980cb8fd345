/*
 * Drives one ball-car in the collision game. Init creates the ball's BallDataSystem child,
 * registers the ball in the manager's ballInputDict by chair ID, places it at its spawn point and
 * runs the subclass hooks. Each frame, Update copies the transform into the data system, moves the
 * shadow and switches the fly and quickness states, while FixedUpdate pushes the rigidbody along
 * joystickDir. When two players collide, each gets a repulsive explosion force and keeps the
 * other's KillEnemy, so the ball it touched last gets the kill credit if it then enters a die
 * trigger. Death hides the ball or revives it, depending on game mode, and can end the match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BallInputBase : MonoBehaviour
    {
        /// <summary>
        /// Set once in InitShadow as the ball's position minus the shadow's position. SyncShadowPos
        /// scales it by localScale.x, so the shadow stays the same relative distance below a ball
        /// that has grown.
        /// </summary>
        private Vector3 shadowOffset;

        [SerializeField]
        private GameObject shadow;

        [SerializeField]
        protected GameObject uiNamePos;

        /// <summary>
        /// Created in Init by InitBallDataSystem and read by Update, FixedUpdate and the collision
        /// handlers, so Init must run before the first physics or frame update.
        /// </summary>
        [NonSerialized]
        public BallDataSystem dataSystem;

        public GameObject aimingMarkObj;

        /// <summary>
        /// Horizontal direction used both for the driving force and for the facing. InitJoystickDir
        /// sets it toward the world origin, and subclasses such as the player input replace it
        /// later.
        /// </summary>
        [NonSerialized]
        public Vector3 joystickDir = Vector3.forward;

        /// <summary>
        /// Raised at most once per death: OnDie invokes it and then sets it to null, so a revived
        /// ball starts with no subscribers.
        /// </summary>
        public event Action<BallDataSystem> dieAction;

        /// <summary>
        /// Holds the KillEnemy method of the ball most recently collided with. Each new player
        /// collision overwrites it, so only the last ball hit is credited when this one dies.
        /// </summary>
        public event Action<BallDataSystem> dieCollideAction;

        public Rigidbody rigbody;

        protected float moveSpeed;

        private bool _isFly;

        private bool _isQuickness;

        private GameObject quicknessEffectObj;

        [NonSerialized]
        public Animator personAnimator;

        [NonSerialized]
        public BallCar ballCar;

        /// <summary>
        /// True for one second after each player collision, and the timer restarts on every hit.
        /// While it is set, ExamineQuickness leaves isQuickness unchanged.
        /// </summary>
        private bool isInCollider;

        /// <summary>
        /// True while this ball touches a collider tagged as slope. AddForce reads it to turn off
        /// gravity and drag while the ball climbs.
        /// </summary>
        private bool isGoRamp;

        /// <summary>
        /// Resolved through the data center on every access rather than cached, so it always
        /// returns the manager currently stored on GameMainBall.
        /// </summary>
        protected BallGameManage ballGameManage => Main.FenraTra.Instance  .DataCenter  .Get<GameMainBall>(BallConst.key)  .ballGameManage;

        UIBallGame _uIBallGame;

        /// <summary>
        /// Finds the scene's UIBallGame on first use and caches it. Unity's overloaded bool check
        /// treats a destroyed object as false, so a destroyed UI is looked up again.
        /// </summary>
        protected UIBallGame uiBallGame
        {
            get
            {
                if (!_uIBallGame)
                {
                    _uIBallGame = UnityEngine.Object.FindObjectOfType<UIBallGame>();
                    return _uIBallGame;
                }

                return _uIBallGame;
            }
        }

        /// <summary>
        /// 因为会飞影响判定位置
        /// </summary>
        public bool isFly
        {
            get
            {
                return _isFly;
            }
            // A repeated value is ignored. Only OnFly and OffFly set _isFly, so an override that
            // skips the base call leaves the flag unchanged and the setter fires again on every
            // assignment.
            set
            {
                if (value == isFly)
                    return;

                if (value)
                    OnFly();
                else
                    OffFly();
            }
        }

        /// <summary>
        /// Works the same way as isFly: OnQuickness and OffQuickness set the field, so overrides
        /// must call base.
        /// </summary>
        public bool isQuickness
        {
            get
            {
                return _isQuickness;
            }
            set
            {
                if (value == _isQuickness)
                    return;

                if (value)
                    OnQuickness();
                else
                    OffQuickness();
            }
        }

        /// <summary>
        /// Order matters. The data system must exist before every later step that reads it.
        /// InitShadow measures the shadow offset from the prefab layout before InitBirth moves the
        /// ball. InitMoveSpeed reads skinSpeedAddition before the zero-to-one replacement below.
        /// </summary>
        public virtual void Init(int chairID)
        {
            InitBallDataSystem(chairID);
            this.ballGameManage.ballInputDict.Add(chairID, this);

            InitShadow();
            InitMoveSpeed();
            InitPersonAnimator();
            InitBirth(false);
            InitInputMode();
            InitBallCar();
            InitJoystickDir();
            InitDrag();
            InitUiName();

            // A zero skin addition becomes 1 only for later readers; InitMoveSpeed has already
            // used the raw value.
            dataSystem.skinSpeedAddition = dataSystem.skinSpeedAddition == 0 ? 1 : dataSystem.skinSpeedAddition;

            ballGameManage.UpdateRanking();
        }

        private void InitDrag()
        {
            // Keeps the rigidbody's configured drag so AddForce can restore it after a ramp climb
            // has set drag to 0.
            dataSystem.drag = rigbody.drag;
        }

        /// <summary>
        /// Points the ball at the world origin, ignoring height. Example: position (3,2,4)
        /// normalizes to about (-0.557,-0.371,-0.743), and zeroing y gives (-0.557,0,-0.743). The
        /// result is not normalized again, so its length is about 0.93 and the driving force
        /// shrinks by that factor. A ball at or directly above the origin gets forward.
        /// </summary>
        private void InitJoystickDir()
        {
            Vector3 v = Vector3.zero - transform.position;
            v = v.normalized;
            v.y = 0f;

            if (v == Vector3.zero) v = Vector3.forward;

            joystickDir = v;
        }

        protected virtual void InitInputMode()
        {
        }

        protected virtual void InitBallCar()
        {
            ballCar = GetComponentInChildren<BallCar>();
        }

        /// <summary>
        /// With isRandomPos false, the ball uses its chair's born position, as on first spawn; with
        /// true it uses a random one, as on Revive. Both reset death state, diameter and scale to
        /// their starting values.
        /// </summary>
        private void InitBirth(bool isRandomPos)
        {
            dataSystem.isDead = false;

            dataSystem.deathTime = null;

            dataSystem.diameter = 1;

            transform.localScale = Vector3.one;

            transform.position = isRandomPos ? ballGameManage.gameScene.GetRandomBornPos() : ballGameManage.gameScene.GetBornPos(dataSystem.chairID);

            ballGameManage.effectManage.ShowEffect(EffectEnum.Birth, transform.position);

            SyncDataSystemPos();

            shadow.SetActive(true);
        }

        private void SyncDataSystemPos()
        {
            dataSystem.pos = transform.position;
            dataSystem.rotate = transform.rotation;
        }

        protected virtual void InitUiName()
        {
            uiBallGame
                .SetUiNameAndDanDict(
                dataSystem.chairID,
                dataSystem.selfName,
                dataSystem.danGradingReplaceNum);

            uiBallGame.UpdateUiNamePos(dataSystem.chairID, uiNamePos.transform.position);
        }

        private void InitPersonAnimator()
        {
            personAnimator = GetComponentInChildren<Animator>();
            personAnimator.enabled = true;

            ballGameManage.animatorManage.PlayAnim(personAnimator, AnimatorEnum.Idle);
        }

        protected virtual void InitMoveSpeed()
        {
            moveSpeed = ballGameManage.ballData.moveSpeed;
            moveSpeed += (dataSystem.skinSpeedAddition / 10);
        }

        /// <summary>
        /// The shadow stays hidden until InitBirth turns it on at the spawn point.
        /// </summary>
        private void InitShadow()
        {
            this.shadow.SetActive(false);
            this.shadowOffset = transform.position - this.shadow.transform.position;
        }

        private void InitBallDataSystem(int chairID)
        {
            // The data system is a child object of the ball, so it is destroyed along with the
            // ball.
            GameObject ballDataSystemObj = new GameObject("BallDataSystem");
            dataSystem = ballDataSystemObj.AddComponent<BallDataSystem>();
            ballDataSystemObj.transform.SetParent(transform);

            dataSystem.chairID = chairID;
        }

        protected virtual void OnQuickness()
        {
            // The returned effect object is kept so OffQuickness can hide it. A null result makes
            // OffQuickness skip hiding.
            quicknessEffectObj = ballGameManage.effectManage.ShowQuicknessEffect(transform);

            _isQuickness = true;
        }

        protected virtual void OffQuickness()
        {
            if (quicknessEffectObj != null)
                quicknessEffectObj.SetActive(false);

            _isQuickness = false;
        }

        protected virtual void OnFly()
        {
            if (ballCar.carAnim != null)
                ballCar.carAnim.Play("takeOff");

            _isFly = true;
        }

        protected virtual void OffFly()
        {
            ballGameManage.effectManage.ShowEffect(EffectEnum.FallSmog, transform.position);

            _isFly = false;
        }

        /// <summary>
        /// Dead balls skip everything. While paused, the ball is pinned to the pose synced last
        /// frame so physics cannot move it. A vertical speed above 4 sets flying, and only landing
        /// on a layer-8 collider clears it. The final sync records the pose that pause and
        /// GameOverAtUpdate pin to.
        /// </summary>
        private void Update()
        {
            if (dataSystem.isDead)
                return;

            SyncForWard();
            SyncShadowPos();

            if (ballGameManage.isGameOver)
                GameOverAtUpdate();

            if (ballGameManage.isPause)
            {
                transform.position = dataSystem.pos;
            }
            else
            {
                UpdateTotalSeconds();
                SyncUiNamePos();
            }

            if (Mathf.Abs(rigbody.velocity.y) > 4)
                isFly = true;

            ExamineQuickness();
            SyncDataSystemPos();
        }

        private void FixedUpdate()
        {
            if (dataSystem.isDead)
                return;

            if (ballGameManage.isPause)
                return;

            // Force scale is moveSpeed times 1.2. For example, a moveSpeed of 10 pushes 12 along a
            // unit joystickDir on every physics step.
            AddForce(moveSpeed * 1.2f * joystickDir);

            ActivityAtFixedUpdate();
        }

        protected virtual void ActivityAtFixedUpdate()
        {

        }

        /// <summary>
        /// While the ball is on a ramp and moving upward, gravity and drag are switched off so it
        /// keeps climbing. Otherwise both are restored, drag to the value saved by InitDrag.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            rigbody.AddForce(force);

            if (isGoRamp && rigbody.velocity.y > 0)
            {
                rigbody.useGravity = false;
                rigbody.drag = 0;
            }
            else
            {
                rigbody.useGravity = true;
                rigbody.drag = dataSystem.drag;
            }
        }

        /// <summary>
        /// Uses two thresholds: speed of 6.5 or more turns quickness on, 6 or less turns it off,
        /// and a speed such as 6.2 keeps the current state, so it does not flicker near one value.
        /// </summary>
        private void ExamineQuickness()
        {
            if (isInCollider)
                return;

            if (rigbody.velocity.magnitude >= 6.5f)
                isQuickness = true;
            else if (rigbody.velocity.magnitude <= 6f)
                isQuickness = false;
        }

        protected virtual void UpdateTotalSeconds()
        {

        }

        protected virtual void GameOverAtUpdate()
        {
        }

        protected virtual void SyncUiNamePos()
        {
            uiBallGame.UpdateUiNamePos(dataSystem.chairID, uiNamePos.transform.position);
        }

        private void SyncForWard()
        {
            // A zero joystickDir is skipped because a transform cannot face a zero vector.
            if (transform.forward != joystickDir && joystickDir != Vector3.zero)
                transform.forward = joystickDir;
        }

        private void SyncShadowPos()
        {
            // Vector3.Lerp clamps t to 1, so with deltaTime*100 the shadow snaps to its target at
            // frame rates below 100. Example: an offset of (0,0.5,0) at scale 2 puts the shadow 1
            // unit below the ball.
            shadow.transform.position = Vector3.Lerp(
                shadow.transform.position,
                transform.position - (this.shadowOffset * transform.localScale.x),
                Time.deltaTime * 100);
        }

        private void OnCollisionExit(Collision collision)
        {
            // Not gated on pause, so leaving a slope clears the ramp flag even while paused.
            if (collision.gameObject.CompareTag(BallConst.Tag_Slope))
                isGoRamp = false;
        }

        /// <summary>
        /// Unity calls this on both balls in a collision, so each ball plays its own hit, takes its
        /// own explosion force and records the other as its killer.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            if (ballGameManage.isPause)
                return;

            var otherObj = collision.gameObject;

            if (otherObj.CompareTag(BallConst.Tag_Slope))
            {
                isGoRamp = true;
            }
            else if (otherObj.CompareTag(BallConst.Tag_Player))
            {
                if (ballCar.carAnim != null)
                    ballCar.carAnim.Play("Hit");

                var otherBallInput = otherObj.GetComponent<BallInputBase>();
                dieCollideAction = otherBallInput.KillEnemy;

                otherBallInput.dataSystem.murdererInput = this;

                // The first contact point is both the explosion centre and the reference for the
                // hit animation angle.
                var clsPos = collision.contacts[0].point;

                ballGameManage.animatorManage.PlayHitAnim(personAnimator, clsPos, GetAngle(otherBallInput, clsPos));

                ballGameManage.effectManage.ShowEffect(EffectEnum.Colloision, clsPos);

                CalculateForce(otherBallInput, clsPos);

                isInCollider = true;
                InvokeSetColliderIngFalse();

                dataSystem.colliderNum++;

                BallDotweenManage.PlayerShrinkAnim(transform, dataSystem.diameter * Vector3.one);

                OnCollisionCarEnterDispose();
            }

            // Touching any layer-8 collider ends flight; the fall-smog effect from OffFly plays
            // only if the ball was flying.
            if (otherObj.layer == 8)
            {
                if (isFly == false) return;
                isFly = false;
            }
        }

        private void OnTriggerEnter(Collider collision)
        {
            // The water effect runs before the pause and death checks, at a fixed height of 0.4
            // under the ball.
            if(collision.name=="GroundTextureObj")
            {
                Vector3 pos = transform.position;
                pos.y = 0.4f;
                ballGameManage.effectManage.ShowEffect(EffectEnum.Water, pos);
            }


            if (ballGameManage.isPause)
                return;
            if (dataSystem.isDead)
                return;

            if (collision.CompareTag(BallConst.Tag_Currency))
            {
                var currency = collision.GetComponent<SingleMapCurrency>();

                // The coin becomes a child of the ball and is tracked per type, so OnDie can
                // detach the coins and scatter them if this ball dies. An unknown currency type
                // throws.
                currency.transform.SetParent(transform);

                currency.PlayCurrencyMoveLocalZeroAnim(0.1f, true, 1);

                switch (currency.CurrencyProportionInfo.currencyTypeEnum)
                {
                    case CurrencyTypeEnum.Gold:
                        dataSystem.singleMapGolds.Add(currency);
                        dataSystem.addRealGoldGroundNum += currency.CurrencyProportionInfo.realAddCurrencyNum;
                        break;

                    case CurrencyTypeEnum.Diamond:
                        dataSystem.singleMapDiamonds.Add(currency);
                        dataSystem.addRealDiamondGroundNum += currency.CurrencyProportionInfo.realAddCurrencyNum;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                ballGameManage.effectManage.ShowEffect(EffectEnum.GoldColloision, collision.transform.position);

                OnTriggerEnterCurrencyDispose(currency);
            }
            else if (collision.CompareTag(BallConst.Tag_DieCollider))
            {
                // OnDie runs first, then the mode-specific delayed follow-up starts.
                OnDie();
                StartCoroutine(GetDieAction());
            }
        }

        /// <summary>
        /// There is no yield, so the body runs as soon as it is called. Ordinary mode hides the
        /// ball after a delay of 5, Award after 3, and Promotion revives it after 1. An unknown
        /// mode throws before StartCoroutine.
        /// </summary>
        IEnumerator GetDieAction()
        {
            switch (ballGameManage.gameModeTypeEnum)
            {
                case GameModeTypeEnum.Ordinary:
                    return Tool.DelayFunction(5, DieDelay);

                case GameModeTypeEnum.Promotion:
                    return Tool.DelayFunction(1f, Revive);

                case GameModeTypeEnum.Award:
                    return Tool.DelayFunction(3f, DieDelay);
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Kill credit is handed out before dieAction, and both handlers are cleared. Ranking is
        /// refreshed before the player's rank is shown. Outside Award mode, collected coins return
        /// to the scene; the coin lists are emptied only by Revive. Promotion mode never checks for
        /// game over.
        /// </summary>
        protected virtual void OnDie()
        {
            dataSystem.isDead = true;

            dataSystem.deathTime = DateTime.Now;

            dieCollideAction?.Invoke(dataSystem);
            dieCollideAction = null;

            dieAction?.Invoke(dataSystem);
            dieAction = null;

            ballGameManage.UpdateRanking();

            uiBallGame.UpdateRankingText(ballGameManage.ballPlayerInput.dataSystem.ranking);

            shadow.SetActive(false);

            if (ballGameManage.gameModeTypeEnum != GameModeTypeEnum.Award)
            {
                var currencys = new List<SingleMapCurrency>();

                currencys.AddRange(dataSystem.singleMapGolds);

                currencys.AddRange(dataSystem.singleMapDiamonds);

                foreach (var item in currencys)
                {
                    item.transform.SetParent(ballGameManage.gameScene.transform);
                    item.PlayCurrencyMoveBornPosAnim(4f, false, 0f);
                }
            }

            if (ballGameManage.gameModeTypeEnum != GameModeTypeEnum.Promotion)
                DetectGameOver();
        }

        /// <summary>
        /// The player's own death ends the match at once. Otherwise the match ends only when all
        /// but one ball in the dictionary are dead; for example, with 6 balls, the 5th death ends
        /// it. Either way, a ranking of 3 or better counts as a win.
        /// </summary>
        private void DetectGameOver()
        {
            var playerInput = ballGameManage.ballPlayerInput;

            var playerRanking = playerInput.dataSystem.ranking;

            if (gameObject == playerInput.gameObject)
            {
                playerInput.GameOver(playerRanking <= 3);

                return;
            }

            var deadBallNum = 0;

            var values = ballGameManage.ballInputDict.Values;

            foreach (var value in values)
            {
                if (value.dataSystem.isDead)
                    deadBallNum++;
            }

            if (deadBallNum != values.Count - 1)
                return;

            var isWin = playerRanking <= 3;

            playerInput.GameOver(isWin);
        }

        /// <summary>
        /// Sets the shared game-over flag once; later calls return early.
        /// </summary>
        public virtual void GameOver(bool isWin)
        {
            if (ballGameManage.isGameOver)
                return;

            ballGameManage.isGameOver = true;
        }

        private void DieDelay()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Clears the kill streak and the coin lists, then respawns at a random point through
        /// InitBirth, which also clears isDead.
        /// </summary>
        protected virtual void Revive()
        {
            dataSystem.addRealGoldGroundNum = 0;

            dataSystem.continuousKillNum = 0;

            dataSystem.addGoldNum = 0;

            dataSystem.singleMapGolds.Clear();
            dataSystem.singleMapDiamonds.Clear();

            InitBirth(true);
        }

        protected virtual void OnTriggerEnterCurrencyDispose(SingleMapCurrency singleMapCurrency)
        {

        }

        protected virtual void OnCollisionCarEnterDispose()
        {

        }

        /// <summary>
        /// Example: with killRiseScale 0.5, other diameter 2 and own diameter 1, (2-1)/0.5 gives
        /// index 2, a positive force. If this ball is the larger one, the same index gives a
        /// negative force. The int cast truncates, so 1.8 becomes 1, and the index is clamped to
        /// the array. Angle, rear-hit, skin, quickness, height and subclass bonuses are added
        /// before the force is applied.
        /// </summary>
        private void CalculateForce(BallInputBase clnInput, Vector3 clnPos)
        {
            var angle = GetAngle(clnInput, clnPos);
            var myAngle = GetAngle(this, clnPos);

            int tempDisparityNum = (int)((clnInput.dataSystem.diameter - this.dataSystem.diameter) / ballGameManage.ballData.killRiseScale);

            var absDisparityNum = Math.Abs(tempDisparityNum);

            var disparityForces = ballGameManage.ballData.disparityForce;

            absDisparityNum = Mathf.Clamp(absDisparityNum, 0, disparityForces.Length - 1);

            var explosionForce = disparityForces[absDisparityNum];

            explosionForce = tempDisparityNum < 0 ? -1 * explosionForce : explosionForce;

            explosionForce += ballGameManage.forceManage.GetAngleForce(angle);

            // An angle of 170 or more means the contact is almost straight behind this ball's
            // facing. It adds a bonus and shows the smoke trail for 0.8 seconds.
            if (myAngle >= 170)
            {
                explosionForce += ballGameManage.ballData.angle_Excess_Force;

                ballCar.smogTrailObj.SetActive(true);

                InvokeChangeSmogTrail();
            }

            ballGameManage.forceManage.AddSkinForce(clnInput, ref explosionForce, this.dataSystem);

            ballGameManage.forceManage.AddQuicknessForce(clnInput, ref explosionForce, ref clnPos);

            ballGameManage.forceManage.AddHighForce(clnInput, ref explosionForce, ref clnPos);

            AddExtraForce(clnInput, ref explosionForce);

            AddExplosionForce(explosionForce, clnPos);
        }

        protected virtual void AddExtraForce(BallInputBase enemyInput, ref float explosionForce)
        {
        }

        /// <summary>
        /// The floor of 5 also catches negative totals, so a larger ball still gets a small push. A
        /// radius of 0 applies the full force at any distance, and VelocityChange ignores mass.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition)
        {
            if (explosionForce <= 5f) explosionForce = 5;

            rigbody.AddExplosionForce(
                explosionForce,
                explosionPosition,
                explosionRadius: 0,
                0f,
                ForceMode.VelocityChange);
        }

        /// <summary>
        /// Returns 0 to 180 degrees in the horizontal plane between the ball's facing and the
        /// direction from its centre to the contact. A contact straight ahead gives 0 and one
        /// straight behind gives 180.
        /// </summary>
        private float GetAngle(BallInputBase input, Vector3 clnPos)
        {
            var inputTf = input.transform;

            var sourceV = inputTf.forward;
            sourceV.y = 0f;

            var targetV = clnPos - inputTf.position;
            targetV = targetV.normalized;
            targetV.y = 0f;

            return Vector3.Angle(sourceV, targetV);
        }

        private void InvokeChangeSmogTrail()
        {
            var name = nameof(ChangeSmogTrail);
            // Cancelling first means repeated rear hits extend the trail's timer instead of
            // stacking several hide calls.
            CancelInvoke(name);
            Invoke(name, 0.8f);
        }

        private void ChangeSmogTrail()
        {
            ballCar.smogTrailObj.SetActive(false);
        }

        private void InvokeSetColliderIngFalse()
        {
            var name = nameof(SetColliderIngFalse);
            // Same restart pattern: each collision pushes the end of the one-second window back.
            CancelInvoke(name);
            Invoke(name, 1f);
        }

        private void SetColliderIngFalse()
        {
            isInCollider = false;
        }

        /// <summary>
        /// Growth equals the victim's diameter minus 1 plus killRiseScale. Example: a victim of 1.5
        /// with killRiseScale 0.5 adds 1.0, so a ball of diameter 1 grows to 2, capped at
        /// ballMaxScale.
        /// </summary>
        protected virtual void KillEnemy(BallDataSystem dieDataSystem)
        {
            dataSystem.killNum++;
            dataSystem.continuousKillNum++;

            float score = dieDataSystem.diameter - 1 + ballGameManage.ballData.killRiseScale;

            float tempDiameter = dataSystem.diameter + score;

            dataSystem.diameter = tempDiameter >= ballGameManage.ballData.ballMaxScale
                ? ballGameManage.ballData.ballMaxScale : tempDiameter;

            BallDotweenManage.PlayExpandAnim(transform, dataSystem.diameter * Vector3.one);
        }
    }
}
