/*
 * A bullet that does not travel (shown at its target), the kind Test's serialized field holds.
 */
using UnityEngine;

namespace Fight
{
    public class EBulletUnMove : MonoBehaviour
    {
    }
}
