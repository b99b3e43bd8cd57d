/*
 * Builds the red (enemy) and blue (own) camps under their content transforms and gives each a
 * SoliderCtrl built from the opposing camp and itself. It links each controller's OtherSoliderPool
 * to the opposing SelfSoliderPool before any soldiers are created. OnUpdate advances the camps and
 * chooses CameraTarget from their targets.
 */
using Fight;
using UnityEngine;

namespace Fight
{
    public class CampCtrl : MonoBehaviour
    {
        public Transform EnemyContent;
        public Transform OwnContent;
        public Transform CameraTarget;
        public RedCamp RedCamp { get; private set; }
        public BlueCamp BlueCamp { get; private set; }
        public void CreateCamp(CampModel enemy, CampModel own)
        {
            RedCamp = new RedCamp(enemy, this, ECampType.Red);
            RedCamp.CreateCamp(EnemyContent);

            BlueCamp = new BlueCamp(own,this, ECampType.Blue);
            BlueCamp.CreateCamp(OwnContent);

            RedCamp.SoliderCtrl = new SoliderCtrl(BlueCamp, RedCamp);
            BlueCamp.SoliderCtrl = new SoliderCtrl(RedCamp, BlueCamp);

            // Both controllers must exist before the pools can be cross-linked, and this must
            // happen before CreateCampSolider runs.
            RedCamp.SoliderCtrl.OtherSoliderPool = BlueCamp.SoliderCtrl.SelfSoliderPool;
            BlueCamp.SoliderCtrl.OtherSoliderPool = RedCamp.SoliderCtrl.SelfSoliderPool;

            RedCamp.CreateCampSolider();
            BlueCamp.CreateCampSolider();
        }
        

        public void OnUpdate(float lastTime)
        {
            BlueCamp.OnUpdate(lastTime);
            // Blue is updated on every call; Red only in the Summon or Done state.
            if (RedCamp.CampState == ECampState.Summon || RedCamp.CampState == ECampState.Done)
            {
                RedCamp.OnUpdate(lastTime);
            }
            
            // Blue's target is used unless Blue's CameraTarget equals its View.Target and Red's
            // does not equal its own.
            if(BlueCamp.CameraTarget == BlueCamp.View.Target)
            {
                if (RedCamp.CameraTarget != RedCamp.View.Target)
                {
                    CameraTarget = RedCamp.CameraTarget;
                }
                else
                {
                    CameraTarget = BlueCamp.CameraTarget;
                }
            }
            else
            {
                CameraTarget = BlueCamp.CameraTarget;
            }
        }
    }
}
