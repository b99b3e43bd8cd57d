/*
 * Declares a MonoBehaviour with no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DownLoadManager : MonoBehaviour
{
}
