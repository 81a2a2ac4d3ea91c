/*
 * This is the same cycling as the attack behaviour but on idleIndex: each state entry increments
 * _currentAnimationIndex until it equals _animationsCount, and the next entry resets it to 0.
 */
using UnityEngine;

public class IdleStateBehaviour : StateMachineBehaviour
{
    [SerializeField]
    private int _animationsCount;

    private int _currentAnimationIndex;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_currentAnimationIndex < _animationsCount)
        {
            _currentAnimationIndex++;
        }
        else
        {
            _currentAnimationIndex = 0;
        }
        animator.SetFloat("idleIndex", _currentAnimationIndex);
    }

}
