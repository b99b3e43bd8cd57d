/*
 * Defines a fight camp with its data model and its scene view. Camp holds the model, view and
 * controller, a queue of pending soldier models and a state value that subclasses drive.
 * Subclasses fill in camp creation, soldier creation and summoning, and the per-frame update
 * forwards to the shared soldier controller. CampView gives out spawn positions that alternate
 * between two vertical strips marked by four transforms.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    public class Camp
    {
        // 数据层
        public CampModel Model { get; protected set; }

        // 显示层
        public CampView View { get; protected set; }

        // 逻辑层
        public CampCtrl CampCtrl { get; protected set; }

        // 下一波僵尸（队列）
        protected Queue<SoliderModel> SoliderQueue = new Queue<SoliderModel>();

        // 敌我双方的大本营的士兵控制器
        public SoliderCtrl SoliderCtrl;

        /// <summary>
        /// 摄像机需要观察目标
        /// </summary>
        public Transform CameraTarget;

        /// <summary>
        /// 阵营状态
        /// </summary>
        public ECampState CampState
        {
            get;
            set;
        }

        public ECampType CampType;

        public ChapterModel ChapterModel;
        public EFightType FightType;

        public SoliderBase Boss { get; protected set; }

        public Camp(CampModel model, CampCtrl campCtrl, ECampType campType)
        {
            // The queue is created again here, replacing the field-initializer instance, so each
            // camp starts with an empty queue.
            SoliderQueue = new Queue<SoliderModel>();

            Model = model;
            CampCtrl = campCtrl;
            CampType = campType;
            // Chapter data and fight type are copied out of the model so subclasses can read them
            // directly.
            ChapterModel = model.ChapterModel;
            FightType = model.FightType;
        }

        /// <summary>
        /// 创建士兵
        /// </summary>
        public virtual void CreateCampSolider()
        {

        }


        /// <summary>
        /// 留给子类实现
        /// </summary>
        public virtual void CreateCamp(Transform cont)
        {


        }

        /// <summary>
        /// 候补士兵入队
        /// </summary>
        /// <param name="model"></param>
        public virtual void EnqueueSolider(SoliderModel model)
        {
            SoliderQueue.Enqueue(model);
        }

        /// <summary>
        /// 召唤
        /// </summary>
        protected virtual void Summon()
        {
        }

        /// <summary>
        /// 逻辑的更新
        /// </summary>
        public virtual void OnUpdate(float timer)
        {
            // SoliderCtrl is a public field that this constructor does not set, so it has to be
            // assigned before the first update or this call throws.
            SoliderCtrl.OnUpdate();
        }
    }

    /// <summary>
    /// Carries the chapter data and fight type that a Camp copies in its constructor.
    /// </summary>
    public class CampModel
    {
        public ChapterModel ChapterModel;

        public EFightType FightType;
        public CampModel(ChapterModel ChapterModel, EFightType FightType)
        {
            this.ChapterModel = ChapterModel;
            this.FightType = FightType;
        }
    }

    /// <summary>
    /// 界面脚本
    /// </summary>
    public class CampView : MonoBehaviour
    {
        /// <summary>
        /// 敌方僵尸出生点
        /// </summary>
        public Transform Target;

        /// <summary>
        /// 战场方僵尸出生点
        /// </summary>
        public Transform Target2;

        public Transform BloodCont;

        /// <summary>
        /// 上下两个区域位置, 0,1上,2,3下
        /// </summary>
        public Transform[] BornArea;
        /// <summary>
        /// Counts calls to GetSoliderBornPos; its parity picks the strip.
        /// </summary>
        int BornIndex;

        /// <summary>
        /// 获取上下两个区域内的出生位置
        /// </summary>
        /// <returns></returns>
        public Vector3 GetSoliderBornPos()
        {
            // The index is raised first, so the first call (1) uses BornArea[0]/[1], the second
            // BornArea[2]/[3], and so on.
            BornIndex++;
            if (BornIndex % 2 == 0)
            {
                //上面区域内
                float x1 = BornArea[2].position.x;
                // x is fixed at the strip's marker, and y is random between the heights of the
                // strip's two markers.
                float y1 = Random.Range(BornArea[3].position.y, BornArea[2].position.y);
                // z is set to y, so units spawned lower get a smaller z.
                return new Vector3(x1, y1, y1);
            }
            else
            {
                //在下面区域内
                float x2 = BornArea[0].position.x;

                float y2 = Random.Range(BornArea[1].position.y, BornArea[0].position.y);

                return new Vector3(x2, y2, y2);
            }
        }
    }
}
