/*
 * Moves a side-scrolling soldier through a small state machine. In MovingForward it walks along
 * initialDirection, switching to MovingToTarget once the current target is within xThreshold in x.
 * In MovingToTarget it steers at the target, pushed away from nearby soldiers, until both axis
 * gaps are within stopDistance; it then drops the target from the list and stops in TargetReached.
 * Knockback overrides movement for knockbackTime seconds, then returns to MovingToTarget and runs
 * a completion callback. Targets and states are set from outside through UpdateTarget and
 * UpdateState.
 */
using System;
using System.Collections.Generic;
using Fight;
using UnityEngine;

public class SideScrollerPathfinding : MonoBehaviour
{
    public float speed = 2f;
    public Vector2 stopDistance = new Vector2(0.5f, 0.5f);
    public List<Transform> targets;
    public float xThreshold = 5f;
    public float knockbackForce = 5f;
    public float knockbackTime = 0.5f;
    public float knockbackThreshold = 0.1f;
    [HideInInspector]
    public float repulsionForce = 0.2f;
    [HideInInspector]
    public float repulsionRadius = 0.1f;
    [HideInInspector]
    public float avoidanceMargin = 0.5f;
    [HideInInspector]
    public float knockbackVerticalForce = 1.5f;

    /// <summary>
    /// Distance over which repulsion fades: strength is 1 minus distance/10, so at 0.05 units it is
    /// 0.995.
    /// </summary>
    float repulsionSmoothFactor = 10f;
    public float repulsionThreshold = 0.2f;
    public Vector3 initialDirection;
    private Transform currentTarget;
    private Vector3 knockbackDirection;
    /// <summary>
    /// Counts down during knockback; MoveToTarget also reads it to hold movement until it is nearly
    /// zero.
    /// </summary>
    private float knockbackTimer;
    [HideInInspector]
    public PathfindingState currentState;

    [HideInInspector]
    public enum PathfindingState
    {
        MovingForward,
        MovingToTarget,
        MovingStop,
        TargetReached,
        Knockback
    }
    private float knockbackVerticalSpeed;
    private float needKnockbackForce;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Clears the knockback timer so that a leftover countdown does not hold back MoveToTarget.
    /// </summary>
    public void Init()
    {
        knockbackTimer = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        switch (currentState)
        {
            case PathfindingState.MovingForward:
                MoveForward();
                //表示达到了滚动范围
                if (currentTarget != null && Mathf.Abs(currentTarget.position.x - transform.position.x) < xThreshold)
                {
                    currentState = PathfindingState.MovingToTarget;
                }
                break;
            case PathfindingState.MovingToTarget:
                // Without a target, the state falls back to MovingForward.
                if (currentTarget != null)
                {
                    MoveToTarget();
                }
                else
                    currentState = PathfindingState.MovingForward;
                break;
            case PathfindingState.Knockback:
                Knockback();
                break;
            case PathfindingState.TargetReached:
                break;
            case PathfindingState.MovingStop:
                break;
        }

    }

    void MoveToTarget()
    {
        // The target's y is also used as z, so depth stays tied to height.
        Vector3 targetPos = new Vector3(currentTarget.position.x, currentTarget.position.y, currentTarget.position.y);
        Vector3 direction = (targetPos - transform.position).normalized;
        // Facing comes from the sign of the x scale; the sprite is flipped when this differs from
        // the direction toward the target.
        float currentDir = Mathf.Sign(transform.localScale.x);
        float dist_X = Mathf.Abs(transform.position.x - targetPos.x);
        float dist_Y = Mathf.Abs(transform.position.y - targetPos.y);
        if (dist_X > stopDistance.x || dist_Y > stopDistance.y)
        {
            //击退后会有一帧的缓冲时间，防止归位发生的变向
            if (knockbackTimer <= 0.05f)
            {
                float toward_X = Mathf.Sign(direction.x);
                if (currentDir != toward_X)
                {
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                }

                Vector3 repulsionForce = CalculateRepulsionForce();


                // When the push is stronger than speed, it is dropped for this frame and only
                // direct movement applies.
                if (repulsionForce.magnitude > speed)
                    transform.position += direction * speed * Time.deltaTime;
                else
                {
                    transform.position += (direction * speed + repulsionForce) * Time.deltaTime;
                }
            }
        }
        else
        {
            //如果达到了目标点,移除目标
            targets.Remove(currentTarget);
            currentTarget = null;
            currentState = PathfindingState.TargetReached;
        }

    }

    public void UpdateTarget(Transform target)
    {
        currentTarget = target;
    }
    public void UpdateState(PathfindingState moveState)
    {
        currentState = moveState;
    }

    void MoveForward()
    {
        //基准方向，仅仅是使用他的xy轴参考，z轴无用
        Vector3 normalizedDirection = new Vector3(initialDirection.x, initialDirection.y, initialDirection.y);
        // Zero or negative x counts as facing left; the scale is then forced to ±1, 1, 1,
        // replacing any other scale values.
        float currentDir = normalizedDirection.x > 0 ? 1 : -1;
        if (currentDir != transform.localScale.x)
        {
            transform.localScale = new Vector3(currentDir, 1, 1);
        }
        // initialDirection is used as given, not normalized, so its length scales the walking
        // speed.
        transform.position += normalizedDirection * speed * Time.deltaTime;
    }

    public void Knockback(Vector3 direction, Action knockbackComplete = null)
    {
        KnockbackComplete = knockbackComplete;
        knockbackDirection = direction.normalized;
        knockbackTimer = knockbackTime;
        knockbackVerticalSpeed = knockbackVerticalForce;
        currentState = PathfindingState.Knockback;
        needKnockbackForce = knockbackForce;
    }

    Action KnockbackComplete;

    void Knockback()
    {
        if (knockbackTimer > 0)
        {
            // needKnockbackForce falls back to knockbackForce when it is zero.
            transform.position += new Vector3(knockbackDirection.x * (needKnockbackForce == 0 ? knockbackForce : needKnockbackForce) * Time.deltaTime, 0, 0);
            // Vertical speed runs linearly from -knockbackVerticalForce at the start to
            // +knockbackVerticalForce at the end and is subtracted, so the unit rises and then
            // falls back. With a force of 1.5 and a time of 0.5, the height is -1.5 at timer 0.5
            // (moving up 1.5 units/s) and 0 at timer 0.25.
            float height = -2 * knockbackVerticalForce / knockbackTime * knockbackTimer + knockbackVerticalForce;
            transform.position += new Vector3(0, -height * Time.deltaTime, 0);
            //把z轴设置为y轴
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
            knockbackTimer -= Time.deltaTime;
        }
        else
        {
            knockbackTimer = 0;
            // Knockback always returns to MovingToTarget; if there is no target, Update then falls
            // back to MovingForward.
            currentState = PathfindingState.MovingToTarget;
            KnockbackComplete?.Invoke();
        }
    }
    public void Assault()
    {
    }
    //斥力计算
    Vector3 CalculateRepulsionForce()
    {
        Vector3 repulsionForce = Vector3.zero;

        // The radius is a fixed 0.1, not repulsionRadius.
        Collider2D[] surroundingCharacters = Physics2D.OverlapCircleAll(transform.position, 0.1f);
        foreach (Collider2D character in surroundingCharacters)
        {
            if (character.gameObject != gameObject && character.transform != currentTarget)
            {
                var solider = character.GetComponent<SideScrollerPathfinding>();
                if (solider != null)
                {
                    Vector3 awayFromCharacter = transform.position - character.transform.position;
                    // Each other soldier in range adds its away direction times strength divided
                    // by distance, but only when strength exceeds repulsionThreshold. For example,
                    // at 0.05 units a strength of 0.995 gives about 19.9 before the final
                    // multiplier.
                    var strength = 1 - Mathf.Clamp01(awayFromCharacter.magnitude / repulsionSmoothFactor);
                    var curForce = awayFromCharacter.normalized * strength;
                    if (curForce.magnitude > repulsionThreshold)
                        repulsionForce += awayFromCharacter.normalized / awayFromCharacter.magnitude * strength;
                }
            }
        }

        // The sum is scaled by the public repulsionForce field, which this method's local variable
        // of the same name shadows.
        return repulsionForce * this.repulsionForce;
    }
}
