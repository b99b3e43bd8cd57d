/*
 * Animator state behaviour that finds the SoliderView on the animator's parent when the state is
 * entered. It marks itself triggered, once per entry, when the state's normalized time reaches
 * TriggerTime and a view was found.
 */
using Fight;
using UnityEngine;

public class SoliderAnimation_Skill : StateMachineBehaviour
{
    /// <summary>
    /// A fraction of the clip's length; for example, 0.5 is halfway through the first loop.
    /// </summary>
    public float TriggerTime;
    private SoliderView Solider;
    private bool IsTrigger;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Solider = animator.transform.parent.GetComponent<SoliderView>();
        IsTrigger = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if ((!IsTrigger && stateInfo.normalizedTime >= TriggerTime) && Solider != null)
        {
            IsTrigger = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
