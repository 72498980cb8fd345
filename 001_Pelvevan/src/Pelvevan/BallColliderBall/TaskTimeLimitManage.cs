/*
 * Runs limited-time tasks during a ball match. Init resets the obstacle countdown and builds the
 * FSM with every task state plus End. Writes to taskTimeLimitObstacles count down toward a task:
 * reaching zero, or a random draw, starts one through OnTaskTimeLimit, which picks Chase or
 * Survive, opens the panel, loads the task info and switches state. The states read
 * uiTaskTimeLimit, taskTimeLimitInfo and isComplete from this object through fsmBase.userData, so
 * OnTaskTimeLimit sets them before it switches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class TaskTimeLimitManage : MonoBehaviour
    {
        public BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter
            .Get<GameMainBall>(BallConst.key)
            .ballGameManage;

        public FSMBase fsmBase;

        public UITaskTimeLimit uiTaskTimeLimit;

        public TaskTimeLimitInfo taskTimeLimitInfo;

        public bool isComplete;

        /// <summary>
        /// The countdown's starting value; Init and every task start restore it.
        /// </summary>
        private int obstacles = 5; //多少个障碍物会随机

        private int _taskTimeLimitObstacles;

        public int taskTimeLimitObstacles
        {
            get => _taskTimeLimitObstacles;
            set
            {
                // A value of zero or less starts a task at once. Otherwise RangeInclusiveMax(0,
                // 100) draws one of 101 values, and 0 to 19 also start a task. Starting a task
                // resets the countdown to obstacles, so the assigned value is kept only when no
                // task starts. Example: assigning 4 with a draw of 57 stores 4, while a draw of 12
                // starts a task and stores 5.
                if (value <= 0)
                {
                    OnTaskTimeLimit();
                    return;
                }


                int randomIsByTaskTimeLimit = Tool.RangeInclusiveMax(0, 100);
                if (randomIsByTaskTimeLimit < 20)
                {
                    OnTaskTimeLimit();
                    return;
                }

                _taskTimeLimitObstacles = value;
            }
        }

        public void Init()
        {
            _taskTimeLimitObstacles = obstacles;
            InitFsm();
        }

        #region fsmBase

        private void OnTaskTimeLimit()
        {
            _taskTimeLimitObstacles = obstacles;

            List<TaskAndAchivevmentData.TaskTimeLimitTypeEnum> taskTimeLimitTypeEnums =
                new List<TaskAndAchivevmentData.TaskTimeLimitTypeEnum>
                {
                    TaskAndAchivevmentData.TaskTimeLimitTypeEnum.Chase,
                    TaskAndAchivevmentData.TaskTimeLimitTypeEnum.Survive
                };
            // Random.Range excludes its max, so Chase and Survive are equally likely.
            int randomIndex = UnityEngine.Random.Range(0, taskTimeLimitTypeEnums.Count);

            // Reset before the new state runs, so the result of an earlier task does not carry
            // over.
            isComplete = false;

            TaskAndAchivevmentData.TaskTimeLimitTypeEnum finalTaskTimeLimitTypeEnum = taskTimeLimitTypeEnums[randomIndex];

            uiTaskTimeLimit =
                ballGameManage.CreateUIPanel<UITaskTimeLimit>(
                    BallConst.UITaskTimeLimit, true);
            uiTaskTimeLimit.Init(finalTaskTimeLimitTypeEnum);

            taskTimeLimitInfo =
                ballGameManage.TaskAndAchivevmentData.GetTaskTimeLimitInfo(finalTaskTimeLimitTypeEnum);

            fsmBase.SwitchState(finalTaskTimeLimitTypeEnum);
        }

        public void SetEndState()
        {
            // Returns when End is already current; the null-conditional calls make this do nothing
            // before Init creates fsmBase.
            if (fsmBase?.curState is TaskTimeLimitEnd) return;
            fsmBase?.SwitchState(TaskAndAchivevmentData.TaskTimeLimitTypeEnum.End);
        }

        #endregion

        private void InitFsm()
        {
            fsmBase = new TaskTimeLimitFSM();
            // States reach this manager only through userData, so it is set before any state is
            // registered or entered.
            fsmBase.userData = this;

            fsmBase.RegisterState(new TaskTimeLimitChase());
            fsmBase.RegisterState(new TaskTimeLimitSurvive());
            fsmBase.RegisterState(new TaskTimeLimitElude());
            fsmBase.RegisterState(new TaskTimeLimitJourney());
            fsmBase.RegisterState(new TaskTimeLimitGather());

            fsmBase.RegisterState(new TaskTimeLimitEnd());
        }

        private void Update()
        {
            // Advances the current state every frame (the Survive countdown relies on this);
            // nothing runs until Init.
            fsmBase?.OnUpdate();

            // Pressing C replays the finished animation on the current panel.
            if (Input.GetKeyDown(KeyCode.C)) //播放表现
            {
                uiTaskTimeLimit.PlayFinishedAnim();
            }
        }
    }
}
