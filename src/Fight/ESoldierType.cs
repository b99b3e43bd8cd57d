/*
 * Soldier roles: camp soldier 0, hero 1, summon 2, boss 3.
 */
using UnityEngine;
namespace Fight
{
    public enum ESoldierType
    {
        Camp,    //营地的士兵
        Hero,    //主角
        Summon,  //召唤
        Boss    //boss
    }
}
