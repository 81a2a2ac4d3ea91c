/*
 * Steps a counter on each entry into this animator state and passes it to the attackIndex float
 * parameter.
 */
using UnityEngine;

public class AttackStateBehaviour : StateMachineBehaviour {
    private int _attackIndex=0;

    [SerializeField]
    private int _clipsCount;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // With _clipsCount 2 the values run 1, 2, 0, 1, so _clipsCount itself is reached before
        // the counter wraps.
        if (_attackIndex < _clipsCount) {
            _attackIndex++;
        } else {
            _attackIndex = 0;
        }
        Debug.Log(_attackIndex);
        animator.SetFloat("attackIndex", _attackIndex);
    }

}
