/*
 * Empty MonoBehaviour with no fields or methods, so it adds no behaviour.
 */
using Fight;
using UnityEngine;

public class BuffView : MonoBehaviour
{
}
