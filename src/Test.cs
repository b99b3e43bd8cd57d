/*
 * Component holding a bullet type and two transforms; its click handler is empty.
 */
using Fight;
using UnityEngine;

public class Test : MonoBehaviour
{
    public EBulletUnMove EBullet;
    public Transform Shooter;
    public Transform BeShooter;
    public void OnClickTest()
    {
    }
}
