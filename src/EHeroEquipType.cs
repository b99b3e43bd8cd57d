/*
 * Hero equipment slots are numbered explicitly from 1 to 4, so a default value of 0 matches no
 * slot.
 */
using UnityEngine;

public enum EHeroEquipType
{
    WuQi = 1,
    Head = 2,
    UpEquip = 3,
    DownEquip = 4
}
