/*
 * Stands in for the Spine Unity runtime (namespace Spine.Unity): SkeletonDataAsset,
 * SkeletonRenderer, SkeletonAnimation (world-space skeleton) and SkeletonGraphic (UI skeleton).
 * A component makes its Skeleton and AnimationState on Awake or on first use (Initialize(false));
 * Initialize(true) makes new ones, dropping the old state's listeners. Each Update advances the
 * AnimationState by Time.deltaTime * timeScale, so its events fire on the game's frames. Without a
 * data asset a component gets a blank one that holds every animation and skin.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        AnimationStateData stateData;

        public AnimationStateData GetAnimationStateData()
        {
            if (stateData == null)
            {
                stateData = new AnimationStateData(new SkeletonData());
            }
            return stateData;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        [System.NonSerialized]
        public Skeleton skeleton;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public virtual void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite)
            {
                return;
            }
            if (skeletonDataAsset == null)
            {
                skeletonDataAsset = new SkeletonDataAsset();
            }
            skeleton = new Skeleton();
        }

        void Awake()
        {
            Initialize(false);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [System.NonSerialized]
        public Spine.AnimationState state;

        public float timeScale = 1f;

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
            {
                return;
            }
            base.Initialize(overwrite);
            state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
        }

        void Update()
        {
            Update(Time.deltaTime);
        }

        /// <summary>Advances the animation by deltaTime * timeScale and applies it.</summary>
        public void Update(float deltaTime)
        {
            Initialize(false);
            state.Update(deltaTime * timeScale);
            state.Apply(skeleton);
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;

        public float timeScale = 1f;

        Skeleton skeleton;
        Spine.AnimationState state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
            {
                return;
            }
            if (skeletonDataAsset == null)
            {
                skeletonDataAsset = new SkeletonDataAsset();
            }
            skeleton = new Skeleton();
            state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
        }

        void Awake()
        {
            Initialize(false);
        }

        void Update()
        {
            Initialize(false);
            state.Update(Time.deltaTime * timeScale);
            state.Apply(skeleton);
        }
    }
}
