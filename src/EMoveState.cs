/*
 * Movement states; Move is 0, so an unassigned value reads as Move.
 */
using UnityEngine;

public enum EMoveState {
    Move,
    Pause,
    Stop,
    Arrive
}
