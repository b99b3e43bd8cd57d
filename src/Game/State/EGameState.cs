/*
 * Top-level game states Start, HotUpdate, Hall and Fight, implicitly 0 to 3.
 */
using UnityEngine;

namespace Game.State {
    public enum EGameState {
        Start,
        HotUpdate,
        Hall,
        Fight
    }
}
