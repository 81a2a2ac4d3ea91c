/*
 * Fills the queue from stored energy and then runs it as a sequence. When energy is stored, it
 * applies it and queues one group of slider, window, animation, text and tutorial steps per child
 * gained. It then queues a slider step to the current XP fraction. A map tutorial step always ends
 * the queue.
 */
using UnityEngine;

namespace GameAction
{
    public class EnergyActionSet : SetOfActions
    {
        [SerializeField] private GameAction sliderToMax = null, showChildGrewWindow = null, childAnimation = null, updateText = null, sliderToZero = null;

        [SerializeField] private AnimateHandySlider sliderToCurrent = null;

        [SerializeField] private GameAction showMapTutor = null;

        public override void Execute()
        {
            if (Game.StoredEnergy > 0)
            {
                int childsCount = GameData.Instance.ChildsCount;

                Game.ApplyStoredEnergy();

                // Comparing the count before and after applying energy gives the children gained;
                // e.g. 2 then 4 queues two groups.
                for (int i = childsCount; i < GameData.Instance.ChildsCount; i++)
                {
                    actionList.AddLast(sliderToMax);
                    actionList.AddLast(sliderToZero);
                    actionList.AddLast(showChildGrewWindow);
                    actionList.AddLast(childAnimation);
                    actionList.AddLast(updateText);
                    actionList.AddLast(showMapTutor);
                }


                int xp = GameData.Instance.ChildCurrentXP;
                float levelXP = GameData.Instance.GetRequiredEnergyCount(GameData._childLevels);
                // Dividing by the float requirement gives a fraction; e.g. 30 of 120 gives 0.25.
                float fillAmount = xp / levelXP;

                sliderToCurrent.InitAnimationValue(fillAmount);
                actionList.AddLast(sliderToCurrent);
                actionList.AddLast(showMapTutor);

            }
            actionList.AddLast(showMapTutor);
            base.Execute();
        }
    }
}
