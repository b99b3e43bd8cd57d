/*
 * Effect layers Ground, Solider, Up are valued 0 to 2, like ESkillLayer and ParentType.
 */
using UnityEngine;
public enum EEffectLayer {
    Ground, Solider, Up
}
