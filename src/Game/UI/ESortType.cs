/*
 * Sort criteria: Quality 0, level 1, FightValue 2.
 */
using UnityEngine;
namespace Game.UI {
    public enum ESortType {
        Quality,    //品质排序
        level,      //等级排序
        FightValue  //战力排序
    }
}
