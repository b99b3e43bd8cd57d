/*
 * Fight modes: GM testing 0, challenge 1, exploration 2.
 */
using UnityEngine;
namespace Fight {
    public enum EFightType {
        GM,                 //GM测试
        Fight,             //挑战
        Risk                //探险
    }
}
