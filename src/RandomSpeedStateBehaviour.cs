/*
 * Sets the whole Animator's playback speed to a random value between _minSpeed and _maxSpeed, both
 * inclusive, on each entry into the state.
 */
using UnityEngine;

public class RandomSpeedStateBehaviour : StateMachineBehaviour
{
    
    [SerializeField] private float _minSpeed = 0.8f;
    [SerializeField] private float _maxSpeed = 1.2f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
        animator.speed = Random.Range(_minSpeed, _maxSpeed);
    }
}
