/*
 * System codes with explicit values, HandUp 301, Risk 302 and Camp 200; member order does not set
 * them.
 */
using UnityEngine;

public enum ESysCode {
    HandUp = 301,//挂机奖励
    Risk = 302,//探测危险的奖励
    Camp = 200//战場結算
}
