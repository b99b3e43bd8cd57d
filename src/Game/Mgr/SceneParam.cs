/*
 * Empty base type for the parameter passed to a scene's EnterScene.
 */
using UnityEngine;

namespace Game.Mgr
{
    public class SceneParam
    {
    }
}
