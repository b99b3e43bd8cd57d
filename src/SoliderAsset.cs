/*
 * Asset created from the editor menu, holding a soldier's id, speed and blood values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SoliderAsset", menuName = "CreateSolider", order = 0)]
public class SoliderAsset : ScriptableObject
{
    public int SoliderId;
    public float Speed;
    public int Blood;
}
