/*
 * Pans an orthographic camera along x by moving the main camera's parent, while shakes run on the
 * camera itself through DOTween. Each frame LateUpdate runs CheckTouch, which can enter or leave
 * Touching and keeps the state to return to in PreCameraState. It then takes targetx from the Set
 * glide, the Follow target or the drag, clamps it so the view stays between MinCameraX and
 * MaxCameraX, and writes it. Awake must run first, since it sets the clamp bounds, CamTran and
 * Instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Events;

namespace Fight
{
    public class CameraCtrl : MonoBehaviour
    {
        enum ECameraState
        {
            None,
            Set,        //相机以固定速度移到某个位置
            Follow,     //相机跟随某一个位置
            Touching    //相机随触摸操作而运动
        }

        /// <summary>
        /// 前一个相机状态
        /// </summary>
        private ECameraState PreCameraState;

        /// <summary>
        /// 当前相机状态
        /// </summary>
        private ECameraState CurCameraState;
        public static CameraCtrl Instance;

        /// <summary>
        /// Edge x values of the field; Awake converts them once into bounds for the camera centre.
        /// </summary>
        public float MinCameraX;
        public float MaxCameraX;
        public float MaxSpeed = 8;//相机能移动的最大速度
        public float MinSmoothTime = 0.4f;//相机移到到某处时的平滑时间

        public float ShakeDuration = 0.3f;//震动延续时间
        public float ShakeStrength = 0.1f;//震动强度
        public int ShakeVibrato = 10;//震动频率
        public float ShakeRandomness = 45f;//震动随机性

        private Transform Target;//相机跟踪的对象
        private Transform CamTran;//相机移动父亲的transform 便于震动和移动分开
        private float MinCameraCenX;
        private float MaxCameraCenX;
        private float CameraWidth;

        private float targetx;//相机目标横坐标
        private float currentVelocity = 0;//相机当前移到目标位置的速度
        private float distance;//相借到当前位置到目标位置的距离

        /// <summary>
        /// Example: orthographicSize 5 on a 1920x1080 screen gives a view about 17.78 wide, so
        /// MinCameraX 0 and MaxCameraX 40 limit the centre to about 8.89..31.11.
        /// </summary>
        private void Awake()
        {
            var viewHeight = Camera.main.orthographicSize * 2;
            var aspect = Screen.width * 1.0f / Screen.height;
            CameraWidth = viewHeight * aspect;
            MinCameraCenX = MinCameraX + CameraWidth / 2;
            MaxCameraCenX = MaxCameraX - CameraWidth / 2;
            CamTran = Camera.main.transform.parent;
            CurCameraState = ECameraState.None;
            Instance = this;
        }

        /// <summary>
        /// Zero arguments use the inspector defaults. Touching is left and recorded in
        /// PreCameraState, and the completion callback restores Touching only if PreCameraState
        /// still holds Touching when the tween ends.
        /// </summary>
        public void ShakeCamera(float shakeDuration = 0, float shakeStrength = 0, int shakeVibrato = 0, float shakeRandomness = 0)
        {
            if (CurCameraState == ECameraState.Touching)
            {
                PreCameraState = CurCameraState;
                CurCameraState = ECameraState.None;
            }
            //在主摄像机上面进行震动
            Camera.main.transform.DOShakePosition(shakeDuration == 0 ? ShakeDuration : shakeDuration, shakeStrength == 0 ? ShakeStrength : shakeStrength, shakeVibrato == 0 ? ShakeVibrato : shakeVibrato, shakeRandomness == 0 ? ShakeRandomness : shakeRandomness, false, true)
                .OnComplete(() =>
                {
                    if (PreCameraState == ECameraState.Touching)
                    {
                        CurCameraState = ECameraState.Touching;
                    }
                });
        }

        /// <summary>
        /// 获取相机位置的x值，
        /// </summary>
        public float GetCameraX(float x)
        {
            // If the field is narrower than the view, the lower bound exceeds the upper one and
            // this always returns MaxCameraCenX.
            return Mathf.Min(Mathf.Max(x, MinCameraCenX), MaxCameraCenX);
        }

        /// <summary>
        /// 设置相机跟踪对象
        /// </summary>
        public void SetCameraTarget(Transform target, float duration)
        {
            // Passing the current target again returns early and leaves the state as it is.
            if(Target != null && Target == target)
                return;
            Target = target;
            // During a drag, Set is stored in PreCameraState and takes over when the finger lifts.
            if (CurCameraState == ECameraState.Touching)
            {
                PreCameraState = ECameraState.Set;
            }
            else
            {
                CurCameraState = ECameraState.Set;
            }
            // Zero or less snaps to the clamped target at once; a positive duration leaves the
            // glide to LateUpdate.
            if (duration <= 0)
            {
                targetx = GetCameraX(Target.position.x);
                CamTran.position = new Vector3(targetx, CamTran.position.y,
                    CamTran.position.z);
            }
        }

        private void LateUpdate()
        {
            CheckTouch();
            if (CurCameraState != ECameraState.Touching)
            {
                if (CurCameraState == ECameraState.Follow && Target != null)
                {
                    targetx = GetCameraX(Target.position.x);
                }
                else if (CurCameraState == ECameraState.Set && Target != null)
                {
                    // Compares against the unclamped target x; within 0.01 the glide ends and
                    // Follow tracks the target directly.
                    distance = Mathf.Abs(Target.position.x - CamTran.position.x);
                    if (distance <= 0.01f)
                    {
                        CurCameraState = ECameraState.Follow;
                    }
                    else
                    {
                        // Smooth time grows with distance: 8 units at MaxSpeed 8 gives 1 s, while
                        // 2 units gives 0.25 s, which is raised to MinSmoothTime 0.4.
                        targetx = Mathf.SmoothDamp(CamTran.position.x, Target.position.x, ref currentVelocity,
                            Mathf.Max(MinSmoothTime, distance / MaxSpeed), MaxSpeed);
                    }
                }
            }

            // Clamping here covers every state, including drag results and None, which reapplies
            // the last targetx.
            targetx = GetCameraX(targetx);
            CamTran.position = new Vector3(targetx, CamTran.position.y,CamTran.position.z);
        }

#region Touch

        Vector3 m_oneFingerDragStartPos = Vector3.zero;    // 鼠标开始拖动时的坐标
        bool m_fingerDown = false;
        void CheckTouch()
        {
            //如果管道上有UI的点击事件
            if (Input.touchCount > 0)
            {
                // A touch that starts over UI is ignored, but once a drag is running, touches over
                // UI keep panning.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && CurCameraState != ECameraState.Touching)
                {
                    return;
                }
            }

            if (Input.touchCount == 1 && CurCameraState != ECameraState.Touching)
            {
                PreCameraState = CurCameraState;
                CurCameraState = ECameraState.Touching;
            }
            else if (Input.touchCount != 1 && CurCameraState == ECameraState.Touching)
            {
                // Zero or several fingers end the drag and restore the state from before it.
                CurCameraState = PreCameraState;
            }

            if (CurCameraState == ECameraState.Touching)
            {
                Touch finger0 = Input.touches[0];
                if (finger0.phase == TouchPhase.Began)
                {
                    m_oneFingerDragStartPos = GetWorldPos(Input.mousePosition);
                }
                else if (TouchPhase.Moved == finger0.phase)
                {
                    targetx = HandleFingerDragMove(Input.mousePosition);
                }
            }
        }

        Vector3 GetWorldPos(Vector2 screenPos)
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
        }

        float HandleFingerDragMove(Vector2 fingerPos)
        {
            // Example: a drag that started at world x 3 with the finger now at world x 1 gives
            // offset 2, so a camera at 10 moves to 12, opposite to the finger.
            Vector3 offsetPos = m_oneFingerDragStartPos - GetWorldPos(fingerPos);
            Vector3 pos = CamTran.position;
            pos.x += offsetPos.x;
            return pos.x;
        }

#endregion
    }
}
