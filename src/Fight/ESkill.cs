/*
 * Runs an area skill effect. Create binds it to a skill and a point and places it under the effect
 * container for its layer. Update then applies the skill to enemies inside a box above the point,
 * up to HitCount times, one Interval apart. Its Spine animations start on enable, and when the
 * last one ends the object returns to the pool if isRecycle is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.XPath;

namespace Fight
{
public class ESkill : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation[] skeleton;
    public string[] aniName;
    public bool isRecycle;
    public float AreaX;
    public float AreaY;
    public ESkillLayer SkillLayer;
    public int HitCount;
    public float Interval;
    /// <summary>
    /// Create picks this enemy pool and Update reads it, so Create must run before any hit is due.
    /// </summary>
    List<SoliderBase> Enemys;
    Skill Skill;

    Vector3 TriggetPoint;
    int HitCounter;
    float timeCounter =0;

    float curInterval = 0;
    void OnEnable()
    {
       
        for (int i = 0; i < this.skeleton.Length; i++)
        {
            skeleton[i].Initialize(true);
            skeleton[i].AnimationState.SetAnimation(0, aniName[i], false);
            if (i == this.skeleton.Length - 1)
            {
                skeleton[i].AnimationState.Complete -= OnBombComplete;
                skeleton[i].AnimationState.Complete += OnBombComplete;
            }

        }
    }

    public void Create(Skill skill,Vector3 point)
    {
        this.Skill = skill;
        this.Enemys = skill.SkillOwner.View.CampType == ECampType.Blue ? skill.SkillOwner.View.FightMgr.CampCtrl.RedCamp.SoliderCtrl.SelfSoliderPool : skill.SkillOwner.View.FightMgr.CampCtrl.BlueCamp.SoliderCtrl.SelfSoliderPool;
        timeCounter = 0;
        curInterval = Interval;
        this.TriggetPoint = point;
        // GetParent reads Skill, so it must come after the assignment above.
        var parent = this.GetParent();
        this.transform.SetParent(parent);
        transform.localScale = Vector3.one;
        // After SetParent, childCount includes this object. With parent z 0 and three children the
        // effect sits at z -0.003, so each newer effect is a little lower in z than the one
        // before.
        transform.position = new Vector3(point.x, point.y, parent.position.z-parent.childCount*0.001f);

        this.HitCounter= 0;
        
    }
    void Update()
    {
        // curInterval starts at Interval and grows by Interval after each hit. With Interval 0.5
        // and HitCount 3, hits land at about 0.5, 1.0 and 1.5 seconds, and a single frame gives at
        // most one hit.
        if (timeCounter >= curInterval && HitCounter < HitCount)
        {
            List<SoliderBase> list = new List<SoliderBase>();
            for (int i = 0; i < Enemys.Count; i++)
            {
                if (Enemys[i].SoliderState != ESoliderState.Death)
                {
                    var pos = Enemys[i].View.transform.position;
                    // The box spans AreaX on either side of the point, and from 0.1 below it to
                    // AreaY above it.
                    if (
                        Mathf.Abs(this.TriggetPoint.x- pos.x) <= this.AreaX &&
                        pos.y - this.TriggetPoint.y>=-0.1f &&
                        pos.y - this.TriggetPoint.y <= this.AreaY
                        )
                        list.Add(Enemys[i]);
                }
            }
            this.OnSkillTriggerHit(list);
            curInterval += Interval;
            HitCounter++;
        }
        timeCounter += Time.deltaTime;
    }
    /// <summary>
    /// Each enemy in the box goes to the skill's OnBeSkill one at a time; an empty list does
    /// nothing.
    /// </summary>
    void OnSkillTriggerHit(List<SoliderBase> soliders)
    {
        for (int i = 0; i < soliders.Count; i++)
        {

            this.Skill.OnBeSkill(soliders[i]);
        }
    }

    /// <summary>
    /// Without isRecycle the object stays in the scene after its animation ends.
    /// </summary>
    void OnBombComplete(Spine.TrackEntry trackEntry)
    {
        if (isRecycle)
        {
            Game.Trunk.PoolMgr.PutObj(this.gameObject);
        }
    }

    public Transform GetParent()
    {
        // Ground effects go under the fight manager's lower container, Solider effects under the
        // owner's own container, and any other layer under the owner's upper container.
        if (SkillLayer == ESkillLayer.Ground)
            return this.Skill.SkillOwner.View.FightMgr.DownEffectCont;
        else if (SkillLayer == ESkillLayer.Solider)
            return this.Skill.SkillOwner.View.EffectCont;
        else
            return this.Skill.SkillOwner.View.UpEffectCont;
    }
}
}
