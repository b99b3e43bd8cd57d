/*
 * Summon kinds with implicit values: Common 0, High 1, Limit 2, the timed draw.
 */
using UnityEngine;

public enum ESummonType {
	Common,//普通
    High,//高级
    Limit//限时抽卡
}
