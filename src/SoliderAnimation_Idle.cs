/*
 * Animator state behaviour with no overrides, so it adds no logic.
 */
using UnityEngine;

public class SoliderAnimation_Idle : StateMachineBehaviour
{
}
