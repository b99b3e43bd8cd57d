/*
 * Runs the enemy camp: it places the chapter's boss and monsters and lets them into combat in
 * timed waves. In Fight and Risk modes all monsters are created up front, idle and unable to walk,
 * and grouped into waves by summon time. A wave is released when the fight clock passes its time
 * or the field is cleared, and a single monster joins early when it is hit or starts attacking. In
 * GM mode soldier models wait in a queue and are created only when summoned. ReadySummon,
 * StartSummon and Summon move the state from None to Ready, Summon and Done, and a win is raised
 * once no boss and no active monster remain.
 */
using static Game.Trunk;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    public class RedCamp : Camp
    {
        /// <summary>
        /// 关卡总怪物数量
        /// </summary>
        private int TotalMonsterCount;
        /// <summary>
        /// 关卡当前已经被杀死的怪物数量
        /// </summary>
        private int BeKilledMonsterCount;

        /// <summary>
        /// 本阵营当前在场怪物数量
        /// </summary>
        private Queue<SoliderBase> MonstersQueue = new Queue<SoliderBase>();
        /// <summary>
        /// Monsters released into combat and still alive; when it empties after a death, Summon
        /// brings the next wave or the boss.
        /// </summary>
        private List<SoliderBase> CurrentMonster = new List<SoliderBase>();



        private SoliderModel SoliderModel;
        /// <summary>
        /// Loop flag for EnemySummon: set on each update and cleared once the next wave is not yet
        /// due or the camp is Done.
        /// </summary>
        private bool IsSummoning;


        public RedCamp(CampModel model, CampCtrl campCtrl,ECampType campType) : base(model, campCtrl,campType)
        {
        }
        /// <summary>
        /// One wave: the waiting monsters that share a summon time in milliseconds.
        /// </summary>
        class SummonWaveInfo
        {
            public int SummonTime;
            public List<SoliderBase> soliders;
            public SummonWaveInfo(int SummonTime, List<SoliderBase> soliders)
            {
                this.SummonTime = SummonTime;
                this.soliders = soliders;
            }
        }
        private Queue<SummonWaveInfo> SummonWaveQueue = new Queue<SummonWaveInfo>();
        /// <summary>
        /// Waiting waves, sorted by ascending SummonTime after creation so index 0 is the next one
        /// due.
        /// </summary>
        private List<SummonWaveInfo> SummonWaveList = new List<SummonWaveInfo>();

        public override void CreateCampSolider()
        {
            base.CreateCampSolider();
            // GM mode builds a fixed model (3001, 8, 1f) under the blood container and queues the
            // summoners. Other modes build the chapter boss only when bossId is nonzero and then
            // place all wave monsters.
            if (FightType == EFightType.GM)
            {
                SoliderModel sm = new SoliderModel(3001, 8, 1f);
                Boss = SoliderCtrl.CreateSolider(sm, View.BloodCont, Vector3.zero);
                Boss.SoldierType = ESoldierType.Camp;
                // Turned 180 degrees about y so it faces the other way.
                Boss.View.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                Boss.View.transform.localPosition = new Vector3(-1, 2.7f, 0);
                CreateReadySummonModel();
            }
            else
            {
                if (ChapterModel.bossId != 0)
                {
                    SoliderModel sm = new SoliderModel(ChapterModel.bossId, 8, ChapterModel.Rate);
                    Boss = SoliderCtrl.CreateSolider(sm, Vector3.zero);
                    Boss.SoldierType = ESoldierType.Camp;
                    //创建的时候生成预览怪的模型而不是怪物被攻击之后再生成模型
                    sm.BaseMaxBlood = ChapterModel.blood;
                    sm.CurBlood = ChapterModel.blood;
                    sm.BaseMaxHit = ChapterModel.attack;
                    Boss.View.transform.position = new Vector3(8, -1.5f, -1.5f);
                    // Negating the x scale mirrors the boss horizontally; wave monsters get the
                    // same flip.
                    Boss.View.transform.localScale = new Vector3(-Boss.View.transform.localScale.x, Boss.View.transform.localScale.y, Boss.View.transform.localScale.z);
                    Boss.StateCtrl.SwitchState(ESoliderState.Idle);
                    // The boss stays idle and out of CurrentMonster until it is hit or until
                    // Summon runs after the last wave.
                    Boss.CanWalk = false;
                    //用来判断是不是boss
                    Boss.View.IsBoss = true;
                    Boss.View.ShowBossView();
                    //boss的标签高度
                    Boss.View.TopPoint.localPosition = new Vector3(Boss.View.TopPoint.localPosition.x, Boss.View.TopPoint.localPosition.y * Boss.View.BossScale, Boss.View.TopPoint.localPosition.z);
                    //boss开的枪口位置
                    Boss.View.FirePoint.localPosition = new Vector3(Boss.View.FirePoint.localPosition.x * Boss.View.BossScale, Boss.View.FirePoint.localPosition.y * Boss.View.BossScale, Boss.View.FirePoint.localPosition.z);

                    // On death the boss leaves the active list and the reference is cleared, which
                    // Summon reads as no boss left. If nothing else is active, Summon then runs
                    // and can end the fight with a win.
                    Boss.BeKilledCallBack += (SoliderBase e) =>
                     {
                         CurrentMonster.Remove(Boss);
                         Boss = null;
                         if (CurrentMonster.Count <= 0)
                         {
                             Summon();
                         }
                     };
                    Boss.BeAttackCallBack += (SoliderBase e) =>
                     {
                         // The CanWalk check lets only the first hit wake an idle boss, so it is
                         // never added to CurrentMonster twice.
                         if (!Boss.CanWalk)
                         {
                             Boss.CanWalk = true;
                             CurrentMonster.Add(Boss);
                         }
                     };
                }
                CreateSummonMonsters();
            }
        }

        /// <summary>
        /// 创建倒计时后出现的怪物模型，以及队列
        /// </summary>
        public void CreateReadySummonModel()
        {
            //增加敌方boss正常的攻击力和血量
            Boss.Model.BaseMaxBlood = ChapterModel.blood;
            Boss.Model.CurBlood = Boss.Model.BaseMaxBlood;
            Boss.Model.BaseMaxHit = ChapterModel.attack;
            Boss.Model.CurHit = Boss.Model.BaseMaxHit;

            // With no summoners the state stays as it was and ReadySummon is not reached.
            if (ChapterModel.summoner == null) return;
            for (int i = 0; i < ChapterModel.summoner.Length; i++)
            {
                SoliderModel sm = new SoliderModel(ChapterModel.summoner[i], ChapterModel.summonlv[i], ChapterModel.Rate);
                // summoncd is compared with timer*1000 in EnemySummon, so it counts milliseconds.
                sm.SummonTime = ChapterModel.summoncd[i];
                SoliderQueue.Enqueue(sm);
            }
            // The reset to None lets ReadySummon move the camp to Ready when the queue has
            // entries.
            CampState = ECampState.None;
            ReadySummon();
        }


        /// <summary>
        /// 小怪疯狂
        /// 当场上小怪减少到30%时才创建
        /// </summary>
        private void MonsterCrazy()
        {
            // Chapters below 1005 never go crazy.
            if (ChapterModel.Chapter < 1005)
                return;
            // Fires once at least 70% of the wave monsters are dead, e.g. 7 of 10. Waiting and
            // active monsters are all asked to TryCrazy, and this repeats on every later kill.
            if (((float)BeKilledMonsterCount / TotalMonsterCount) >= 0.7f)
            {
                for (int i = 0; i < SummonWaveList.Count; i++)
                {
                    SummonWaveInfo info = SummonWaveList[i];
                    for (int j = 0; j < info.soliders.Count; j++)
                    {
                        info.soliders[j].TryCrazy();
                    }
                }

                for (int i = 0; i < CurrentMonster.Count; i++)
                {
                    CurrentMonster[i].TryCrazy();
                }
            }
        }
        /// <summary>
        /// 早期主界面:怪物一次性创建好了
        /// </summary>

        public void CreateSummonMonsters()
        {
            if (ChapterModel.summoner == null) return;

            List<float> xList = new List<float>();
            // One x in 6.8 to 8.2 is drawn per monster before any monster is placed.
            for (int i = 0; i < ChapterModel.summoner.Length; i++)
            {
                float x = UnityEngine.Random.Range(6.8f, 8.2f);
                xList.Add(x);
            }
            // Only wave monsters count toward the MonsterCrazy ratio, and the boss is left out.
            TotalMonsterCount = ChapterModel.summoner.Length;
            //boss是单独的
            for (int i = 0; i < ChapterModel.summoner.Length; i++)
            {
                SoliderModel sm = new SoliderModel(ChapterModel.summoner[i], ChapterModel.summonlv[i], ChapterModel.Rate);
                sm.SummonTime = ChapterModel.summoncd[i];
                // Attack reach is shifted by -0.5 to +0.2 so monsters stop at slightly different
                // distances.
                sm.HitDistance += UnityEngine.Random.Range(-0.5f, 0.2f);
                SoliderQueue.Enqueue(sm);

                // y in -1.5 to 1.5, moved down by 1.5, gives -3 to 0 and is reused as z, following
                // the same depth rule as CampView.
                float y = UnityEngine.Random.Range(-1.5f, 1.5f);
                float x = xList[i];
                SoliderBase solider = SoliderCtrl.CreateSolider(sm, new Vector3(x, y - 1.5f, y - 1.5f));
                solider.SoldierType = ESoldierType.Summon;
                solider.StateCtrl.SwitchState(ESoliderState.Idle);
                solider.View.transform.localScale = new Vector3(-solider.View.transform.localScale.x, solider.View.transform.localScale.y, solider.View.transform.localScale.z);
                solider.CanWalk = false;
                solider.View.IsBoss = false;
                // A hit pulls a still-waiting monster out of its wave into CurrentMonster on its
                // own, and a wave emptied this way is dropped. If its wave was already released,
                // Find returns null and nothing is added twice.
                solider.BeAttackCallBack += (SoliderBase e) =>
                {
                    SummonWaveInfo info = SummonWaveList.Find((a) =>
                    {
                        return a.soliders.Contains(solider);
                    });
                    if (info != null)
                    {

                        solider.CanWalk = true;
                        CurrentMonster.Add(solider);
                        info.soliders.Remove(solider);
                        if (info.soliders.Count <= 0)
                        {
                            SummonWaveList.Remove(info);
                        }
                    }
                };
                // Starting an attack releases a waiting monster early in the same way as a hit.
                solider.StartAttackCallBack += (SoliderBase e) =>
                {
                    SummonWaveInfo info = SummonWaveList.Find((a) =>
                    {
                        return a.soliders.Contains(solider);
                    });
                    if (info != null)
                    {

                        solider.CanWalk = true;
                        CurrentMonster.Add(solider);
                        info.soliders.Remove(solider);
                        if (info.soliders.Count <= 0)
                        {
                            SummonWaveList.Remove(info);
                        }
                    }
                };
                solider.BeKilledCallBack += BeKilled;
                // Monsters with equal summoncd join the same wave.
                SummonWaveInfo waveInfo = SummonWaveList.Find((a) =>
                {
                    return a.SummonTime == ChapterModel.summoncd[i];
                });
                if (waveInfo == null)
                {
                    List<SoliderBase> list = new List<SoliderBase>();
                    list.Add(solider);
                    waveInfo = new SummonWaveInfo(ChapterModel.summoncd[i], list);
                    SummonWaveList.Add(waveInfo);
                }
                else
                {
                    waveInfo.soliders.Add(solider);
                }
            }
            CampState = ECampState.None;
            // The ascending sort lets EnemySummon and Summon always take the next wave from index
            // 0.
            SummonWaveList.Sort((a, b) =>
            {
                return a.SummonTime.CompareTo(b.SummonTime);
            });
            ReadySummon();
        }

        /// <summary>
        /// 敌方的召唤时间
        /// </summary>
        /// <param name="timer"></param>
        private void EnemySummon(float timer)
        {
            // timer is in seconds and is turned into milliseconds to match SummonTime, e.g. 2.5 s
            // gives 2500.
            int ms = (int)(timer * 1000);
            IsSummoning = true;
            if (FightType == EFightType.Fight || FightType == EFightType.Risk)
            {
                // Releases each due wave in one frame, since each Summon removes index 0, and
                // stops at the first wave not yet due or when the camp is Done.
                while (IsSummoning && SummonWaveList.Count > 0)
                {
                    SummonWaveInfo info = SummonWaveList[0];
                    if (info.SummonTime <= ms)
                    {
                        Summon();
                    }
                    if (CampState == ECampState.Done || info.SummonTime > ms)
                    {
                        IsSummoning = false;
                    }
                }
                // Catch-up rule: when one active monster is left at 30% health or less, the next
                // wave comes now, and every remaining wave time is pulled earlier by the time
                // saved. At 10000 ms with the next wave at 15000, that wave is summoned and a
                // later wave at 20000 becomes 15000.
                if (!IsSummoning && CurrentMonster.Count == 1 && SummonWaveList.Count > 0)
                {
                    SoliderBase lastMonster = CurrentMonster[0];
                    if (((float)lastMonster.Model.CurBlood / lastMonster.Model.CurMaxBlood) <= 0.3f)
                    {
                        int nextSummonTime = SummonWaveList[0].SummonTime;
                        Summon();
                        IsSummoning = true;
                        int defferentTime = nextSummonTime - ms;
                        if (SummonWaveList.Count > 0)
                        {
                            for (int i = 0; i < SummonWaveList.Count; i++)
                            {
                                SummonWaveList[i].SummonTime -= defferentTime;
                            }
                        }
                    }
                }
            }
            else//引导界面的逻辑
            {
                // Queue path: the head is peeked and, in GM mode, Summon dequeues it; the loop
                // ends when the head is not yet due or the camp is Done.
                while (IsSummoning && SoliderQueue.Count > 0)
                {
                    SoliderModel = SoliderQueue.Peek();
                    if (SoliderModel.SummonTime <= ms)
                    {
                        Summon();
                    }

                    if (CampState == ECampState.Done)
                    {
                        IsSummoning = false;
                    }
                    else if (SoliderModel.SummonTime > ms)
                    {
                        IsSummoning = false;
                    }
                }
            }
        }
        /// <summary>
        /// boss的召唤
        /// 1、先执行召唤3号
        /// </summary>
        public void ReadySummon()
        {
            // Moves None to Ready only when models are queued.
            if (SoliderQueue.Count > 0)
            {
                if (CampState == ECampState.None)
                {
                    CampState = ECampState.Ready;
                }
            }
        }

        /// <summary>
        /// 开始召唤
        /// </summary>

        public void StartSummon()
        {
            // With queued models Ready becomes Summon; with an empty queue an ongoing Summon
            // becomes Done.
            if (SoliderQueue.Count > 0)
            {
                if (CampState == ECampState.Ready)
                {
                    CampState = ECampState.Summon;
                }
            }
            else
            {
                if (CampState == ECampState.Summon)
                {
                    CampState = ECampState.Done;
                }
            }
        }

        /// <summary>
        /// Releases every remaining wave at once, marking each monster walkable and active.
        /// </summary>
        public void FightSummonAll()
        {
            while (SummonWaveList.Count > 0)
            {
                if (SummonWaveList[0].soliders.Count > 0)
                {
                    SummonWaveInfo info = SummonWaveList[0];
                    SummonWaveList.RemoveAt(0);
                    for (int i = 0; i < info.soliders.Count; i++)
                    {
                        SoliderBase monster = info.soliders[i];
                        monster.CanWalk = true;
                        CurrentMonster.Add(monster);
                    }
                }
            }
        }
        /// <summary>
        /// 召唤怪物
        /// </summary>
        protected override void Summon()
        {
            base.Summon();
            // GM mode creates one soldier from the queue per call and marks the camp Done once the
            // queue is empty while summoning.
            if (FightType == EFightType.GM)
            {
                if (SoliderQueue.Count > 0)
                {
                    SoliderModel sm = SoliderQueue.Dequeue();
                    SoliderBase solider = SoliderCtrl.CreateSolider(sm);
                    solider.SoldierType = ESoldierType.Summon;
                    solider.StateCtrl.SwitchState(ESoliderState.Idle);
                }
                if (SoliderQueue.Count <= 0 && CampState == ECampState.Summon)
                {
                    CampState = ECampState.Done;
                }
            }
            else if (FightType == EFightType.Fight || FightType == EFightType.Risk)
            {
                //召唤出怪物，如果没有怪物了就不出
                if (SummonWaveList.Count > 0)
                {
                    // One whole wave is released per call, and the early return holds off the boss
                    // and win checks until a later call.
                    if (SummonWaveList[0].soliders.Count > 0)//每次召唤处理一波怪
                    {
                        SummonWaveInfo info = SummonWaveList[0];
                        SummonWaveList.RemoveAt(0);
                        for (int i = 0; i < info.soliders.Count; i++)
                        {
                            SoliderBase monster = info.soliders[i];
                            monster.CanWalk = true;
                            CurrentMonster.Add(monster);
                        }
                        return;
                    }
                }
                // Once no waves remain, an idle boss is woken and made active.
                if (Boss != null)
                {
                    if (!Boss.CanWalk)
                    {
                        Boss.CanWalk = true;
                        CurrentMonster.Add(Boss);
                    }
                }
                //没有boss,而且怪物也没有了，就超过了召唤
                if (Boss == null && CurrentMonster.Count <= 0)
                {
                    // A win is raised only when the boss is gone and nothing is still active.
                    CampState = ECampState.Done;
                    EventMgr.EventTrigger(ClientEventCode.RefreshGameState, EFightState.Win);
                }
            }
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="timer"></param>
        public override void OnUpdate(float timer)
        {
            //1、召唤
            EnemySummon(timer);

            //2、SoliderCtrl的更新
            base.OnUpdate(timer);

            //3、获取摄像机位置
            CameraTarget = SoliderCtrl.GetCameraTarget(CampCtrl.BlueCamp.View.Target, CampCtrl.RedCamp.View.Target);
        }


        /// <summary>
        /// 创建红色阵营
        /// </summary>
        /// <param name="cont"></param>
        public override void CreateCamp(Transform cont)
        {
            // Instantiates the red camp prefab from the resource cache under cont at its local
            // origin and takes its CampView.
            GameObject red = UnityEngine.Object.Instantiate(ResCache.Get<GameObject>("Camp_Red"), cont);
            red.transform.localPosition = Vector3.zero;
            View = red.GetComponent<CampView>();
        }

        /// <summary>
        /// Death handler for wave monsters: the kill is counted for MonsterCrazy before removal,
        /// then Summon runs if nothing is left active.
        /// </summary>
        private void BeKilled(SoliderBase e)
        {
            BeKilledMonsterCount++;
            MonsterCrazy();
            CurrentMonster.Remove(e);
            if (CurrentMonster.Count <= 0)
            {
                Summon();
            }
        }
    }
}
