/*
 * Chapter progress: Passed 0, Arrive (just unlocked) 1, UnPassed 2.
 */
using UnityEngine;
namespace Game.UI {
    public enum EChapterState {
        Passed,     //已经通关
        Arrive,     //刚刚解锁
        UnPassed
    }
}
