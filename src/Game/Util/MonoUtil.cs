/*
 * Re-parents this object while keeping its world position: the position is saved before SetParent
 * and written back after.
 */
using UnityEngine;

namespace Game.Util
{
    public class MonoUtil : MonoBehaviour
    {
        /// <summary>
        /// 设置父节点，保持原节点世界坐标不变
        /// </summary>
        public void SetParent(Transform parent)
        {
            Vector3 pos = transform.position;
            transform.SetParent(parent);
            transform.position = pos;
        }
    }
}
