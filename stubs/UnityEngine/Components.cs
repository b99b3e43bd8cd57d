/*
 * Stand-in for Unity's scene components and assets outside the core: Camera (an orthographic
 * camera; Camera.main is the live object named "Main Camera", made under a "Camera Rig" on first
 * use), RectTransformUtility (screen-space-overlay canvases), Physics2D.OverlapCircleAll and
 * Collider2D (distance to the collider's transform), Animator (plays nothing),
 * StateMachineBehaviour, renderers, Sprite, ScriptableObject, CanvasGroup and
 * UnityEngine.U2D.SpriteAtlas (a blank sprite of the asked name). Nothing is drawn.
 */
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public float orthographicSize = 5f;

        public Camera()
        {
            all.Add(this);
        }

        /// <summary>The first live, enabled camera on an active object named "Main Camera"; one is made if there is none.</summary>
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                foreach (Camera c in all)
                {
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.name == "Main Camera")
                        return c;
                }
                var rig = new GameObject("Camera Rig");
                var go = new GameObject("Main Camera");
                go.transform.SetParent(rig.transform);
                go.transform.position = new Vector3(0f, 0f, -10f);
                return go.AddComponent<Camera>();
            }
        }

        /// <summary>Screen pixels per world unit: the view is 2 * orthographicSize units high.</summary>
        float PixelsPerUnit => Screen.height / (2f * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float ppu = PixelsPerUnit;
            return new Vector3((position.x - cam.x) * ppu + Screen.width / 2f,
                (position.y - cam.y) * ppu + Screen.height / 2f,
                position.z - cam.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float ppu = PixelsPerUnit;
            return new Vector3((position.x - Screen.width / 2f) / ppu + cam.x,
                (position.y - Screen.height / 2f) / ppu + cam.y,
                position.z + cam.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Canvases are screen-space overlay: a rect's world position is in screen pixels.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 origin = rect.position;
            Vector3 scale = rect.lossyScale;
            localPoint = new Vector2(
                scale.x != 0f ? (screenPoint.x - origin.x) / scale.x : 0f,
                scale.y != 0f ? (screenPoint.y - origin.y) / scale.y : 0f);
            return true;
        }
    }

    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public Collider2D()
        {
            all.Add(this);
        }
    }

    public static class Physics2D
    {
        /// <summary>Every enabled Collider2D on an active object whose position lies within radius of point.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            Collider2D.all.RemoveAll(c => c == null);
            var hits = new List<Collider2D>();
            foreach (Collider2D c in Collider2D.all)
            {
                if (c.enabled && c.gameObject.activeInHierarchy && Vector2.Distance(c.transform.position, point) <= radius)
                    hits.Add(c);
            }
            return hits.ToArray();
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; }
    }

    public class Animator : Behaviour
    {
        /// <summary>Nothing is animated: the state machine's behaviours are never entered.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }
    }

    public class ScriptableObject : Object
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>The blank sprite of that name.</summary>
        public Sprite GetSprite(string name)
        {
            return (Sprite)Placeholders.Load(typeof(Sprite), name);
        }
    }
}
