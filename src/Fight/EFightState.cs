/*
 * Fight phases in order: None, Ready, ReadyDone, Game, then Win or Failed.
 */
using UnityEngine;
namespace Fight
{
    public enum EFightState
    {
        None, Ready, ReadyDone,Game, Win, Failed
    }
}
