/*
 * Downloads a set of JSON config tables into a local folder, then parses each local file into a
 * typed table object cached by type. Properties and id lookups expose parts of these tables.
 * DownloadJsonsDone starts the chain: each name is fetched in turn and saved without an extension,
 * and once every fetch has reported back, Load reads all the tables and the callback runs. Awake
 * sets the local folder, so it must run before any download or load, and the properties throw if
 * their table was never loaded.
 */
using GS.Util;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
namespace Game
{
    public class ConfigManager : MonoBehaviour
    {
        /// <summary>
        /// Only the first instance becomes Instance; later ones keep running but cannot be reached
        /// through it.
        /// </summary>
        public static ConfigManager Instance { get; private set; }
        /// <summary>
        /// Remote base folder. An environment variable overrides the default, and each name is
        /// appended with ".json".
        /// </summary>
        string configPath = System.Environment.GetEnvironmentVariable("GAME_CONFIG_URL") ?? "https://configs.example/Config1.1/";
        string localpath = "";

        /// <summary>
        /// Holds one parsed object per table type. Only LoadConfig fills it.
        /// </summary>
        private Dictionary<System.Type, System.Object> _dicTableData = new Dictionary<System.Type, System.Object>();
        /// <summary>
        /// Each name here matches one LoadConfig call in Load: the table type's name with
        /// "TableData" removed.
        /// </summary>
        string[] jsons = new string[]
        {
            "Chapter",
             "Task",
             "Other",
            "Reward",
            "Roguelike",
            "Role","Shop",
            "SkillBuff",
            "Sound",
            "SysUnlock",
            "Effect",
            "Equip",
            "Item",
            "Card",
            "Plot"

        };
        void Awake()
        { 
            if (Instance == null)
                Instance = this;
            // Unity does not allow persistentDataPath in a MonoBehaviour field initializer, so the
            // path is built here.
            localpath = Application.persistentDataPath+"/Configs/";
        }
        public void Load()
        {
            // A table already in the cache is skipped, so calling Load again does not pick up
            // files downloaded later in the same run.
            LoadConfig<ChapterTableData>();
            LoadConfig<RoleTableData>();
            LoadConfig<SkillBuffTableData>();
            LoadConfig<ItemTableData>();
            LoadConfig<ShopTableData>();
            LoadConfig<TaskTableData>();
            LoadConfig<SoundTableData>();
            LoadConfig<RewardTableData>();
            LoadConfig<OtherTableData>();
            LoadConfig<CardTableData>();
            LoadConfig<EffectTableData>();
            LoadConfig<RoguelikeTableData>();
            LoadConfig<SysUnlockTableData>();
            LoadConfig<EquipTableData>();
            LoadConfig<PlotTableData>();
        }
        public PlotData PlotData { get { return GetConfig<PlotTableData>().PlotData; } }
        public CampSkillData CampSkillData { get { return GetConfig<SkillBuffTableData>().CampSkillData; } }
        public EquipData EquipData { get { return GetConfig<EquipTableData>().EquipData; } }
        /// <summary>
        /// Returns null when the id is missing; each Get method below does the same.
        /// </summary>
        public Equip GetEquip(int equipId)
        {
            Equip equip = null;
            this.EquipData.EquipDic.TryGetValue(equipId,out equip);
            return equip;
        }
        public SysUnlockData SysUnlockData { get { return GetConfig<SysUnlockTableData>().SysUnlockData; } }
        public RoguelikeData RoguelikeData { get { return GetConfig<RoguelikeTableData>().RoguelikeData; } }
        public SoliderEffectData SoliderEffectData { get { return GetConfig<EffectTableData>().SoliderEffectData; } }
        public SkillEffectData SkillEffectData { get { return GetConfig<EffectTableData>().SkillEffectData; } }
        public BufferEffectData BufferEffectData { get { return GetConfig<EffectTableData>().BufferEffectData; } }
        public BulletEffectData BulletEffectData { get { return GetConfig<EffectTableData>().BulletEffectData; } }
        public CardData CardData { get { return GetConfig<CardTableData>().CardData; } }
        public SoliderVData SoliderVData { get { return GetConfig<CardTableData>().SoliderVData; } }
        public SoliderV GetSoliderV(int id)
        {
            SoliderV soliderV = null;
            this.SoliderVData.SoliderVDic.TryGetValue(id,out soliderV);
            return soliderV;
        }

            public SoliderMData SoliderMData { get { return GetConfig<CardTableData>().SoliderMData; } }
        public MonsterData MonsterData { get { return GetConfig<CardTableData>().MonsterData; } }
        public SoliderM GetSoliderM(int id)
        {
            SoliderM soliderM = null;
            this.SoliderMData.SoliderMDic.TryGetValue(id, out soliderM);
            return soliderM;
        }
        public SkillVData SkillVData { get { return GetConfig<SkillBuffTableData>().SkillVData; } }
        public SkillV GetSkillV(int id)
        {
            SkillV skillV = null;
            this.SkillVData.SkillVDic.TryGetValue(id, out skillV);
            return skillV;
        }
        public SkillMData SkillMData { get { return GetConfig<SkillBuffTableData>().SkillMData; } }
        public SkillM GetSkillM(int id)
        {
            SkillM skillM = null;
            this.SkillMData.SkillMDic.TryGetValue(id, out skillM);
            return skillM;
        }

        public PlayerLevelData PlayerLevelData { get { return GetConfig<OtherTableData>().PlayerLevelData; } }
        public CardLevelData CardLevelData { get { return GetConfig<OtherTableData>().CardLevelData; } }
        public SevenRewardData SevenRewardData { get { return GetConfig<RewardTableData>().SevenRewardData; } }
        public TimeRewardData TimeRewardData { get { return GetConfig<RewardTableData>().TimeRewardData; } }
        public SoundData SoundData { get { return GetConfig<SoundTableData>().SoundData; } }
        public TaskItemData TaskItem { get { return GetConfig<TaskTableData>().TaskItemData; } }
        public TaskTypeData TaskType { get { return GetConfig<TaskTableData>().TaskTypeData; } }
        public ChapterData ChapterData { get { return GetConfig<ChapterTableData>().ChapterData; } }
        public ChapterRoleData ChapterRoleData { get { return GetConfig<ChapterTableData>().ChapterRoleData; } }
        public ChapterRewardData ChapterRewardData { get { return GetConfig<ChapterTableData>().ChapterRewardData; } }

        public ChapterReward GetChapterReward(int chapterId)
        {
            ChapterReward chapterReward = null;
            this.ChapterRewardData.ChapterRewardDic.TryGetValue(chapterId,out chapterReward);
            return chapterReward;
        }

        public BuffData BuffData { get { return GetConfig<SkillBuffTableData>().BuffData; } }
        public ItemData ItemData { get { return GetConfig<ItemTableData>().ItemData; } }
        public ShopItemData ShopItemData { get { return GetConfig<ShopTableData>().ShopItemData; } }
        public LuckyBagData LuckyBagData { get { return GetConfig<ShopTableData>().LuckyBagData; } }
        public SummonCardData SummonCardData { get { return GetConfig<ShopTableData>().SummonCardData; } }
        public ChapterLevelData ChapterLevelData { get { return GetConfig<ChapterTableData>().ChapterLevelData; } }
        public ChapterRiskData ChapterRiskData { get { return GetConfig<ChapterTableData>().ChapterRiskData; } }
        public Buff GetBuff(int buffId)
        {
            Buff buff;
            if (this.BuffData.BuffDic.TryGetValue(buffId, out buff))
                return buff;
            else
                return null;
        }
        public Card GetCard(int id)
        {
            Card card;
            if (this.CardData.CardDic.TryGetValue(id, out card))
                return card;
            else
                return null;
        }

        private void LoadConfig<T>() where T : class
        {
            if (this.GetConfig<T>() != null)
                return;
            // The file name is typeof(T).ToString() with "TableData" removed. So ChapterTableData,
            // with no namespace, reads Configs/Chapter, the file DownloadJson saves; a namespace
            // would stay in the name. A missing file makes File.OpenText throw.
            T data = JsonParse.JsonParseTableData<T>(File.OpenText(localpath + typeof(T).ToString().Replace("TableData", "")).ReadToEnd());
            _dicTableData[typeof(T)] = data;
        }

        private T GetConfig<T>()
        {
            System.Object refValue = null;
            _dicTableData.TryGetValue(typeof(T), out refValue);

            // A type not in the cache casts to null for class types, so the properties above throw
            // NullReferenceException if their table was never loaded.
            return (T)refValue;
        }


        IEnumerator DownloadJson(string name,System.Action<string> callBack)
        {

            var www = new WWW(configPath + name + ".json");
            // Yielding the WWW waits until the request completes; error is null or empty on
            // success.
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // FileMode.Create empties any old file, so the new text replaces it whole.
                FileStream writer = new FileStream(localpath + name, FileMode.Create);
                writer.Position = writer.Length;
                byte[] bytes = Encoding.Default.GetBytes(www.text);
                writer.Write(bytes, 0, bytes.Length);

                writer.Dispose();
            }
            callBack?.Invoke(www.text);//a failed download leaves Load the copy saved by an earlier start

        }

        IEnumerator DownloadJsons(System.Action callBack)
        {
            // The folder must exist before DownloadJson opens a FileStream in it.
            if (!Directory.Exists(localpath))
            {
                // 创建子目录
                Directory.CreateDirectory(localpath);
            }
            // count counts callbacks, which run on failures too, so Load runs once all 15 names
            // have been tried.
            int count = 0;
            for (int i = 0; i < jsons.Length; i++)
            {
                var name = jsons[i];
                // Yielding the nested coroutine waits for each download to finish before the next
                // one starts.
                yield return  DownloadJson(name, (str)=> {
                    ++count;
                    if (count == jsons.Length)
                    {
                        Load();
                        callBack?.Invoke();
                    }

                });

            }
        }
        public void DownloadJsonsDone(System.Action callBack)
        {
            // StartCoroutine needs this object to be active; the callback runs after Load.
            StartCoroutine(DownloadJsons(callBack));

            

        }
    }
}
