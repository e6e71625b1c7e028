using UnityEngine;

/// <summary>
/// Runs on the Animator state it is attached to; EnterState and ExitState choose whether entering
/// or leaving that state reacts.
/// </summary>
public class AttackBehaviour : StateMachineBehaviour {
    public bool toWolf;
    protected GameObject clone;
    public bool EnterState;
    public bool ExitState;

    /// <summary>
    /// The Animator calls this on the first frame of the state.
    /// </summary>
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (EnterState) {
        }
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (ExitState) {
        }
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }

    // OnStateMove is called right after Animator.OnAnimatorMove(). Code that processes and affects root motion should be implemented here
    override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }

    // OnStateIK is called right after Animator.OnAnimatorIK(). Code that sets up animation IK (inverse kinematics) should be implemented here.
    override public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }

}
