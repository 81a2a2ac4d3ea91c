/*
 * Runs queued GameActions one after another as a single action. Each is taken from the front of
 * actionList, subscribed to and executed, and its OnEnded starts the next; an empty queue finishes
 * the set. Pause and Resume are passed on to the running action, and FastFinish drains the queue
 * by executing and fast-finishing each remaining action.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameAction
{
    public class SetOfActions : GameAction
    {
        protected LinkedList<GameAction> actionList = new LinkedList<GameAction>();
        protected GameAction currentAction = null;

        public override void Execute()
        {
            base.Execute();
            PlayNextAction();
        }

        public override void Pause()
        {
            if (currentAction != null)
            {
                currentAction.Pause();
            }
            base.Pause();
        }

        public override void Resume()
        {
            if (currentAction != null)
            {
                currentAction.Resume();
            }
            base.Resume();
        }

        public override void FastFinish()
        {
            if (currentAction != null)
            {
                // Unsubscribing first keeps the running action's end from starting the next queued
                // one while the loop below drains the queue.
                currentAction.OnEnded -= EndActionPlay;
                currentAction.FastFinish();

                while (actionList.Count > 0)
                {
                    GameAction action = actionList.First.Value;
                    actionList.RemoveFirst();

                    // Execute comes before FastFinish because FastFinish acts only on an executing
                    // action.
                    action.Execute();
                    action.FastFinish();
                }
            }
            base.FastFinish();
        }

        protected void PlayNextAction()
        {
            if (actionList.Count > 0)
            {
                currentAction = actionList.First.Value;
                actionList.RemoveFirst();

                SubscribeToGameActionEvents(currentAction);
                currentAction.Execute();
            }
            else
            {
                Finish();
            }
        }

        private void SubscribeToGameActionEvents(GameAction action)
        {
            action.OnEnded += EndActionPlay;
        }

        private void EndActionPlay(GameAction action)
        {
            currentAction.OnEnded -= EndActionPlay;
            currentAction = null;
            PlayNextAction();
        }
    }
}
