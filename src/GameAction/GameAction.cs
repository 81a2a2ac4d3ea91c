/*
 * Base step for sequences, moving through notStarted, executing and paused. Execute raises
 * OnStarted when it leaves notStarted, and Finish raises OnEnded when it ends an executing run.
 * Finishing returns the state to notStarted, so the same instance can be executed again, as when
 * one action is queued several times.
 */
using System;
using UnityEngine;

namespace GameAction
{
    public class GameAction : MonoBehaviour
    {
        public event Action<GameAction> OnStarted;

        public event Action<GameAction> OnEnded;

        protected GameActionState state = GameActionState.notStarted;

        public virtual void Execute()
        {
            if (state == GameActionState.notStarted)
            {
                state = GameActionState.executing;
                if (OnStarted != null)
                {
                    OnStarted(this);
                }
            }
        }

        public virtual void Pause()
        {
            if (state == GameActionState.executing)
            {
                state = GameActionState.paused;
            }
        }

        public virtual void Resume()
        {
            if (state == GameActionState.paused)
            {
                state = GameActionState.executing;
            }
        }

        protected virtual void Finish()
        {
            // A Finish while paused or not started only logs, so OnEnded is raised once per run.
            if (state == GameActionState.executing)
            {
                state = GameActionState.notStarted;
                if (OnEnded != null)
                {
                    OnEnded(this);
                }
            }
            else
            {
                Debug.Log("NotStarted");
            }
        }

        public virtual void FastFinish()
        {
            if (state == GameActionState.executing)
            {
                Finish();
            }
        }
    }
}
