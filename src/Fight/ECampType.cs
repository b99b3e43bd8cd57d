/*
 * Camp sides: None 0, Blue 1, and Red implicitly 2.
 */
using UnityEngine;
namespace Fight
{
    public enum ECampType
    {
        None = 0,
        Blue = 1,
        Red
    }
}
