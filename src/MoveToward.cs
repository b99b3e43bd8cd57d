/*
 * Walks this transform toward a target transform each frame while in the Move state. When the x
 * gap is 3 or more it moves only horizontally; closer than that, it heads straight for the target.
 * Z receives the same step as y, so depth follows height. The state switches to Arrive once both
 * axis gaps are at most 0.5. SetDestination, Stop, Pause and ReStart change the state, and
 * CheckArrive tests any transform against the same 0.5 box.
 */
using UnityEngine;

public class MoveToward : MonoBehaviour
{
    private Transform target;
    public float Speed = 0.7f;
    public float StopDistance = 1f;
    public Vector2 RemainingDistance;
    public EMoveState moveState = EMoveState.Stop;
    public Vector2 targetPos;
    float targetY;
    public void SetDestination(Transform target)
    {
        // Setting the same target again is ignored, so the state is not reset to Move.
        if (this.target == target)
        {
            return;
        }
        StopDistance = 0.2f;
        this.target = target;
        moveState = EMoveState.Move;
        RemainingDistance = GetRemainingDistanceXY();
        // Arrival here uses a looser 1-unit box than the 0.5 units used in Update and CheckArrive.
        if (RemainingDistance.x <= 1 && RemainingDistance.y <= 1)
        {
            moveState = EMoveState.Arrive;
        }
    }

    float GetRemainingDistance()
    {
        Vector2 targetV2 = new Vector2(target.position.x, target.position.y);
        Vector2 curV2 = new Vector2(transform.position.x, transform.position.y);
        return Vector2.Distance(targetV2, curV2);
    }

    Vector2 GetRemainingDistanceXY()
    {
        Vector2 targetV2 = new Vector2(target.position.x, target.position.y);
        Vector2 curV2 = new Vector2(transform.position.x, transform.position.y);
        return new Vector2(Mathf.Abs(targetV2.x - curV2.x), Mathf.Abs(targetV2.y - curV2.y));
    }

    public Vector2 GetRemainingDistanceXY(Transform target)
    {

        Vector2 targetV2 = new Vector2(target.position.x, target.position.y);
        Vector2 curV2 = new Vector2(transform.position.x, transform.position.y);
        return new Vector2(Mathf.Abs(targetV2.x - curV2.x), Mathf.Abs(targetV2.y - curV2.y));
    }

    public bool CheckArrive(Transform target)
    {
        RemainingDistance = GetRemainingDistanceXY(target);

        if (RemainingDistance.x <= 0.5f && RemainingDistance.y <= 0.5f)
        {
            return true;
        }
        return false;
    }

    public void Stop()
    {
        target = null;
        moveState = EMoveState.Stop;
    }

    public void Pause()
    {
        moveState = EMoveState.Pause;
    }

    public void ReStart()
    {
        moveState = EMoveState.Move;
    }

    private void Update()
    {
        if (moveState != EMoveState.Move || target == null)
            return;
        RemainingDistance = GetRemainingDistanceXY();

        Vector2 updateNormal = Vector2.zero;
        if (RemainingDistance.x >= 3)
        {
            targetPos = new Vector2(target.position.x, transform.position.y);
            updateNormal = (targetPos - new Vector2(transform.position.x, transform.position.y)).normalized;
        }
        else
        {
            targetPos = new Vector2(target.position.x, target.position.y);
            updateNormal = (targetPos - new Vector2(transform.position.x, transform.position.y)).normalized;
        }
        // Speed is in units per second; at 0.7 and 60 fps, each step is about 0.0117 units.
        Vector2 curMove = updateNormal * Time.deltaTime * Speed;


        transform.position += new Vector3(curMove.x, curMove.y, curMove.y);
        // The gap tested here was measured before this frame's step, so arrival is detected one
        // frame late.
        if (RemainingDistance.x <= 0.5f && RemainingDistance.y <= 0.5f)
        {
            moveState = EMoveState.Arrive;
        }
    }
}
