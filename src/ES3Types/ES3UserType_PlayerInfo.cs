/*
 * Converts a player profile to and from Easy Save 3's keyed format. WriteObject emits each field
 * as a named property. ReadObject walks whatever property names the stored data holds, assigning
 * the ones it knows and skipping the rest. The parameterless ReadObject builds a fresh profile and
 * passes it to the filling overload, so both load paths share one field mapping. The array
 * serializer at the end reuses this class through its static Instance, so this class must be
 * constructed first. For a profile to survive a save and load, each key string and value type must
 * match on the write and read sides.
 */
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
    /// <summary>
    /// Preserve keeps Unity's managed code stripping from removing this class. The name list in the
    /// attribute mirrors the keys WriteObject writes. Adding a field needs an entry here, a
    /// WriteProperty call and a matching case in ReadObject.
    /// </summary>
    [Preserve]
    [ES3PropertiesAttribute(new string[] { "Lv", "MaxLv", "Exp", "Name", "HeadIcon", "FightValue", "TotalClearTicket", "PassedChapter", "PassedChapterNode", "ClearTicketCount", "ClearTicketMax", "TotalGetCoin", "TotalCostCoin", "TotalCostBrick", "TotalCostMoney", "TotalLvCardCount", "TotalSummonCount", "TotalHightSummonCount", "TotalJibaiMonster", "CupValue", "CoinValue", "MoneyValue", "BrickValue", "EnergyValue", "MaxEnergyValue", "TotalDay", "SignDay", "EnergyBuyCount", "RiskChallengeCount", "commonSummonLeftCount", "limitSummonCount", "ShowAdCount", "userId" })]
    public class ES3UserType_PlayerInfo : ES3ObjectType
    {
        // The constructor sets this to itself. The array serializer reads it when that serializer
        // is built, so it is null until this constructor has run.
        public static ES3Type Instance;

        // Binds this serializer to PlayerInfo so Easy Save can find it by type, and publishes it
        // through Instance for the array serializer below.
        public ES3UserType_PlayerInfo() : base(typeof(global::PlayerInfo)) { Instance = this; priority = 1; }

        // Writes all 33 fields as named properties. Values are identified by name, not position,
        // so these calls need not follow the order of the read cases. Each key string must still
        // match its case label exactly.
        protected override void WriteObject(object obj, ES3Writer writer)
        {
            // The cast throws InvalidCastException for any object that is not a PlayerInfo.
            var instance = (global::PlayerInfo)obj;

            writer.WriteProperty("Lv", instance.Lv, ES3Type_int.Instance);
            // MaxLv is written with the bool serializer and read back with the same one. Changing
            // its type on only one side would break the round trip for that key.
            writer.WriteProperty("MaxLv", instance.MaxLv, ES3Type_bool.Instance);
            writer.WriteProperty("Exp", instance.Exp, ES3Type_int.Instance);
            // Name, HeadIcon and userId are the only string fields; every other field here is an
            // int except MaxLv.
            writer.WriteProperty("Name", instance.Name, ES3Type_string.Instance);
            writer.WriteProperty("HeadIcon", instance.HeadIcon, ES3Type_string.Instance);
            writer.WriteProperty("FightValue", instance.FightValue, ES3Type_int.Instance);
            writer.WriteProperty("TotalClearTicket", instance.TotalClearTicket, ES3Type_int.Instance);
            writer.WriteProperty("PassedChapter", instance.PassedChapter, ES3Type_int.Instance);
            writer.WriteProperty("PassedChapterNode", instance.PassedChapterNode, ES3Type_int.Instance);
            writer.WriteProperty("ClearTicketCount", instance.ClearTicketCount, ES3Type_int.Instance);
            writer.WriteProperty("ClearTicketMax", instance.ClearTicketMax, ES3Type_int.Instance);
            writer.WriteProperty("TotalGetCoin", instance.TotalGetCoin, ES3Type_int.Instance);
            writer.WriteProperty("TotalCostCoin", instance.TotalCostCoin, ES3Type_int.Instance);
            writer.WriteProperty("TotalCostBrick", instance.TotalCostBrick, ES3Type_int.Instance);
            writer.WriteProperty("TotalCostMoney", instance.TotalCostMoney, ES3Type_int.Instance);
            writer.WriteProperty("TotalLvCardCount", instance.TotalLvCardCount, ES3Type_int.Instance);
            writer.WriteProperty("TotalSummonCount", instance.TotalSummonCount, ES3Type_int.Instance);
            writer.WriteProperty("TotalHightSummonCount", instance.TotalHightSummonCount, ES3Type_int.Instance);
            writer.WriteProperty("TotalJibaiMonster", instance.TotalJibaiMonster, ES3Type_int.Instance);
            // The current currency and energy values are plain ints, stored with the int
            // serializer like the running totals above them.
            writer.WriteProperty("CupValue", instance.CupValue, ES3Type_int.Instance);
            writer.WriteProperty("CoinValue", instance.CoinValue, ES3Type_int.Instance);
            writer.WriteProperty("MoneyValue", instance.MoneyValue, ES3Type_int.Instance);
            writer.WriteProperty("BrickValue", instance.BrickValue, ES3Type_int.Instance);
            writer.WriteProperty("EnergyValue", instance.EnergyValue, ES3Type_int.Instance);
            writer.WriteProperty("MaxEnergyValue", instance.MaxEnergyValue, ES3Type_int.Instance);
            writer.WriteProperty("TotalDay", instance.TotalDay, ES3Type_int.Instance);
            writer.WriteProperty("SignDay", instance.SignDay, ES3Type_int.Instance);
            writer.WriteProperty("EnergyBuyCount", instance.EnergyBuyCount, ES3Type_int.Instance);
            writer.WriteProperty("RiskChallengeCount", instance.RiskChallengeCount, ES3Type_int.Instance);
            writer.WriteProperty("commonSummonLeftCount", instance.commonSummonLeftCount, ES3Type_int.Instance);
            writer.WriteProperty("limitSummonCount", instance.limitSummonCount, ES3Type_int.Instance);
            writer.WriteProperty("ShowAdCount", instance.ShowAdCount, ES3Type_int.Instance);
            writer.WriteProperty("userId", instance.userId, ES3Type_string.Instance);
        }

        // Fills an existing PlayerInfo from the stored properties and assigns only keys that are
        // present. For example, data holding just Lv = 5 and Exp = 120 sets those two fields and
        // leaves Name, CoinValue and the rest at whatever the object already held.
        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (global::PlayerInfo)obj;
            // reader.Properties yields the stored names in the order they were written. Each pass
            // must consume exactly one value, through a Read call or Skip, or the next name would
            // be read from the middle of a value.
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "Lv":
                        instance.Lv = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "MaxLv":
                        instance.MaxLv = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "Exp":
                        instance.Exp = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "Name":
                        instance.Name = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "HeadIcon":
                        instance.HeadIcon = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "FightValue":
                        instance.FightValue = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalClearTicket":
                        instance.TotalClearTicket = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "PassedChapter":
                        instance.PassedChapter = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "PassedChapterNode":
                        instance.PassedChapterNode = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "ClearTicketCount":
                        instance.ClearTicketCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "ClearTicketMax":
                        instance.ClearTicketMax = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalGetCoin":
                        instance.TotalGetCoin = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalCostCoin":
                        instance.TotalCostCoin = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalCostBrick":
                        instance.TotalCostBrick = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalCostMoney":
                        instance.TotalCostMoney = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalLvCardCount":
                        instance.TotalLvCardCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalSummonCount":
                        instance.TotalSummonCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalHightSummonCount":
                        instance.TotalHightSummonCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalJibaiMonster":
                        instance.TotalJibaiMonster = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "CupValue":
                        instance.CupValue = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "CoinValue":
                        instance.CoinValue = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "MoneyValue":
                        instance.MoneyValue = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "BrickValue":
                        instance.BrickValue = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "EnergyValue":
                        instance.EnergyValue = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "MaxEnergyValue":
                        instance.MaxEnergyValue = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "TotalDay":
                        instance.TotalDay = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "SignDay":
                        instance.SignDay = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "EnergyBuyCount":
                        instance.EnergyBuyCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "RiskChallengeCount":
                        instance.RiskChallengeCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "commonSummonLeftCount":
                        instance.commonSummonLeftCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "limitSummonCount":
                        instance.limitSummonCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "ShowAdCount":
                        instance.ShowAdCount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    // userId comes last only because it was written last. Fields are matched by
                    // name, so the cases could be reordered freely.
                    case "userId":
                        instance.userId = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    // Any name without a case is skipped, so data with extra keys still loads. If
                    // a key string is renamed, values saved under the old name are dropped here
                    // without an error.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        // The load path with no existing object. It builds a PlayerInfo with the parameterless
        // constructor, so any field absent from the data keeps that constructor's default, then
        // fills it through the overload above.
        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new global::PlayerInfo();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    /// <summary>
    /// Serializer for PlayerInfo[] that hands each element to ES3UserType_PlayerInfo.Instance. If
    /// that instance has not been built yet, the element serializer passed to the base class is
    /// null.
    /// </summary>
    public class ES3UserType_PlayerInfoArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_PlayerInfoArray() : base(typeof(global::PlayerInfo[]), ES3UserType_PlayerInfo.Instance) { Instance = this; }
    }
}
