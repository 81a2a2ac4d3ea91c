/*
 * Writes a random integer into the named Animator integer parameter each time this state is
 * entered and again when it is exited.
 */
using UnityEngine;

public class RandomIndexStateBehaviour : StateMachineBehaviour
{
    [SerializeField] string _parameterName = null;
    [SerializeField] int _animCount = 3;
    int _lastIndex = 0;
    

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_animCount <= 1)
            return;

        // Integer Random.Range excludes the upper bound, so an _animCount of 3 yields 0, 1 or 2; a
        // count of 1 or less leaves the parameter unchanged.
        var index = Random.Range(0, _animCount);
        animator.SetInteger(_parameterName, index);
        _lastIndex = index;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_animCount <= 1)
            return;

        var index = Random.Range(0, _animCount);
        animator.SetInteger(_parameterName, index);
        _lastIndex = index;
    }
}
