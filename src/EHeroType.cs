/*
 * Three hero types with implicit values: Short 0, Long 1, QuanJi 2.
 */
using UnityEngine;

//英雄类型
public enum EHeroType{
    Short,Long,QuanJi
}
