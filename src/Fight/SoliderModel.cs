/*
 * Holds a unit's combat numbers built from card and table data, and applies damage, healing,
 * shields and trigger-chance rolls to them. Current values are derived from a base plus an added
 * part: CurHit is BaseMaxHit + CurAddHit, and CurMaxBlood is BaseMaxBlood + CurAddBlood. The
 * scaling methods change the base fields, while buffs such as rage set the added ones.
 * Construction takes a shared ID from FightMgr and a random attack range, so two models with the
 * same id and level can have different ranges.
 */
using UnityEngine;

namespace Fight
{
    public class SoliderModel
    {
        public int SoliderId;
        public int SoliderLv;
        public int ID
        {
            get; private set;
        }

        /// <summary>
        /// 存储基礎血量
        /// </summary>
        public int BaseMaxBlood
        {
            get;set;
        }
        public int CurAddBlood;
        /// <summary>
        /// The setter ignores its value, so only the two parts can change the result.
        /// </summary>
        public int CurMaxBlood
        {
            get
            {
                return BaseMaxBlood + CurAddBlood;
            }
            private set
            {

            }
        }
        /// <summary>
        /// 當前血量
        /// </summary>
        public int CurBlood;
        /// <summary>
        /// 基礎攻擊
        /// </summary>
        public int BaseMaxHit
        {
            get;set;
        }

        /// <summary>
        /// 额外増加的伤害值
        /// </summary>
        public int CurAddHit;
        /// <summary>
        /// 攻擊加速
        /// </summary>
        public int AddHitSpeedCount;
        /// <summary>
        /// 當前攻擊
        /// </summary>
        public int CurHit
        {
            // Assignments to CurHit are discarded; change BaseMaxHit or CurAddHit instead.
            get
            {
                return BaseMaxHit + CurAddHit;
            }
            set
            {

            }
        }

        /// <summary>
        /// 召喚時間
        /// </summary>
        public float SummonTime;
        /// <summary>
        /// 基礎攻擊間隔（毫秒）
        /// </summary>
        public int BaseHitSpeed { get; private set; }
        /// <summary>
        /// 當前攻擊間隔（毫秒）
        /// </summary>
        public int CurHitSpeed;
        /// <summary>
        /// 技能
        /// </summary>
        public int[] Skills;
        /// <summary>
        /// 攻擊距離
        /// </summary>
        public float HitDistance;
        /// <summary>
        /// 士兵數據
        /// </summary>
        public SoliderValue SoliderData;
        /// <summary>
        /// 移動速度
        /// </summary>
        public float MoveSpeed;
        /// <summary>
        /// 护盾值
        /// </summary>
        public int ShieldValue;


        /// <summary>
        /// 觸擊率
        /// </summary>
        private int HitTTValue;

        public SoliderModel(int id, int lv, float rate = 1)
        {
            CardValue data = new CardValue(id, lv, true);
            SoliderData = DataUtil.GetSoliderValue(id, lv);
            SoliderId = id;
            SoliderLv = lv;
            // A table value of 150 gives a speed of 1.5.
            MoveSpeed = SoliderData.soliderm.moveSpeed/100f;
            Skills = SoliderData.soliderm.skill;
            BaseMaxBlood = data.Blood + data.BloodLvAdd;
            // A rate of zero or less leaves the values unscaled. For example, blood 100 + 20 at
            // rate 1.5 becomes 180.
            if(rate > 0)
            {
                BaseMaxBlood = Mathf.CeilToInt(BaseMaxBlood * rate);
            }
            CurAddBlood = 0;
            CurBlood = BaseMaxBlood;

            BaseMaxHit = data.Attack + data.AttackLvAdd;
            if (rate > 0)
            {
                BaseMaxHit = Mathf.CeilToInt(BaseMaxHit * rate);
            }
            CurAddHit = 0;
            BaseHitSpeed = SoliderData.soliderm.attackSpeed;
            CurHitSpeed = BaseHitSpeed;

            // Rolled once per model, between the two table entries.
            HitDistance = Random.Range(SoliderData.soliderm.attackDistance[0], SoliderData.soliderm.attackDistance[1]);
            ID = Game.Trunk.FightMgr.GetSoliderID(); //获取一个公共的自增长ID

            HitTTValue = SoliderData.soliderm.hitTT;
            AddHitSpeedCount = 0;
        }

        /// <summary>
        /// Percent bonuses compound with earlier scaling, and calling this twice applies them
        /// twice. For example, TotalHit 10 turns BaseMaxHit 55 into 60.5, which becomes 61. A blood
        /// bonus also refills CurBlood.
        /// </summary>
        public void RefreshRoguelike()
        {
            if(Game.Trunk.Roguelike.TotalHit > 0)
            {
                BaseMaxHit = Mathf.CeilToInt(BaseMaxHit * (1 + Game.Trunk.Roguelike.TotalHit / 100f));
            }
            if (Game.Trunk.Roguelike.TotalMaxBlood > 0)
            {
                BaseMaxBlood = Mathf.CeilToInt(BaseMaxBlood * (1 + Game.Trunk.Roguelike.TotalMaxBlood / 100f));
                CurBlood = BaseMaxBlood;
            }
            if (Game.Trunk.Roguelike.TotalMoveSpeed > 0)
            {
                MoveSpeed *= 1 + Game.Trunk.Roguelike.TotalMoveSpeed / 100f;
            }
        }
        //调整数值修饰系数
        public void RefreshModel(float precent)
        {
            // Current blood is scaled with the maximum, so a wounded unit keeps roughly the same
            // fraction.
            BaseMaxBlood = Mathf.CeilToInt(BaseMaxBlood * precent);
            CurBlood = Mathf.CeilToInt(CurBlood * precent);
            BaseMaxHit = Mathf.CeilToInt(BaseMaxHit * precent);
        }

        public int RefreshBlood(int blood)
        {
            // Any positive shield absorbs the whole hit, even one larger than the shield. Shield
            // 10 hit by 25 ends at 0 with blood unchanged.
            if (ShieldValue > 0)
            {
                ShieldValue -= blood;
                ShieldValue = Mathf.Max(0, ShieldValue);
                return CurBlood;
            }

            // Clamping keeps blood from going below 0.
            blood = Mathf.Min(blood, CurBlood);
            CurBlood -= blood;
            return CurBlood;
        }

        public int CureBlood(int blood)
        {
            CurBlood += blood;
            CurBlood = Mathf.Min(CurBlood, CurMaxBlood);
            return CurBlood;
        }

        public void AddShield(int value)
        {
            // Replaces any remaining shield rather than adding to it.
            ShieldValue = value;
        }

        public void UpdateHitTTValue(int precent)
        {
            // Always computed from the table value, so calls do not stack. hitTT 40 at 150 percent
            // gives 60.
            HitTTValue = Mathf.CeilToInt(SoliderData.soliderm.hitTT * (precent / 100f));
        }
        public bool IsHitTrigger()
        {
            // Rolls 0 to 99, so a value of 100 always triggers and 0 never does.
            int value = Random.Range(0, 100);
            return value < HitTTValue;
        }
    }
}
