/*
 * Message states: one Send state, then three receive outcomes (success, failure, error).
 */
using UnityEngine;

public enum EMsgState {
    Send,
    ReceiveSuccess,
    ReceiveFailed,
    ReceiveError
}
