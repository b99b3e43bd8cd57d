/*
 * Hot-update outcomes; NetWorkError is 0, so an unset value reads as a network error.
 */
using UnityEngine;

public enum EHotUpdateRes {
    NetWorkError,
    HasDone,
    Success
}
