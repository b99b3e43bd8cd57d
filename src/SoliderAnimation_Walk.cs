/*
 * Animator state behaviour with no overrides, so it adds no logic.
 */
using UnityEngine;

public class SoliderAnimation_Walk : StateMachineBehaviour
{
}
