/*
 * Sets a city's capture progress and finishes at once. The target comes from InitTarget or, when
 * none was given, from the CityButton on this object or a parent. If neither supplies one, Execute
 * throws before anything changes.
 */
using System;
using UnityEngine;

namespace GameAction
{
    public class ChangeCityButtonState : GameAction
    {
        private CityData target = null;

        [SerializeField] private CityCaptureProgress progressToSet = CityCaptureProgress.available;

        public override void Execute()
        {
            // The lookup runs only while no target is set, so a found target is kept for later
            // calls.
            if (target == null)
            {
                AutoFindTarget();
                Validate();
            }
            // The state is changed before base.Execute.
            target.CaptureProgress = progressToSet;
            base.Execute();
            Finish();
        }

        public void InitTarget(CityData target)
        {
            this.target = target;
        }

        private void AutoFindTarget()
        {
            CityButton button = GetComponentInParent<CityButton>();
            if (button != null)
            {
                target = button.Data;
            }
        }

        private void Validate()
        {
            if (target == null)
            {
                throw new Exception(string.Format("{0} game action has no target.", gameObject.name));
            }
        }

    }
}
