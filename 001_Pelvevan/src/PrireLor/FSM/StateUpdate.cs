/*
 * Runs an endless coroutine that raises updateEvent at each end of frame, or every stateDeltaTime
 * seconds, giving other code one shared tick; Awake sets the static Instance.
 */
using System.Collections;
using UnityEngine;

namespace PrireLor.FSM
{
    public class StateUpdate : MonoBehaviour
    {
        public static StateUpdate Instance;


        public StateEmptyEventHandle updateEvent;
        /// <summary>
        /// -1 selects one tick per frame; any other value is the wait in seconds between ticks.
        /// </summary>
        public float stateDeltaTime = -1f;
        private void Awake()
        {
            Instance = this;
        }

        IEnumerator Start()
        {
            while (true)
            {
                if (this.stateDeltaTime != -1)
                {
                    yield return new WaitForSeconds(stateDeltaTime);
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }

                if (this.updateEvent != null)
                {
                    updateEvent();
                }
            }
        }

    }
}
