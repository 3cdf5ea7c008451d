/*
 * Holds the game's static data tables and fills them from numbered remote reads. Load issues one
 * WWWData.RequestReadFromGoogleDrive request per table, and each callback parses its payload into
 * arrays or into dictionaries keyed by a row field. Because the tables are set only inside those
 * callbacks, callers poll IsLoaded before reading them. Flush nulls the tables so that the next
 * Load requests them again. The accessor methods index into the loaded tables and apply Config
 * factors, so Config.Instance must also be loaded before exp or coin values are read.
 */
using UnityEngine;
using System.Collections.Generic;

// 게임에 필요한 레벨, 스킬, 각종 녀석들에게 적용되는 수치 등을 관리하는 매니저
public class GameInfo
{
    public enum PriceType
    {
        None,
        Cash,
        Money
    }
    /// <summary>Server error codes (Packet.ERROR); the number is also the error text's locale key.</summary>
    public enum eError
    {
        DuplicateAccount = 101
    }
    /// <summary>
    /// Null until its callback runs; CurrentLevelInfo and GetLevelInfo return null in that state
    /// instead of throwing.
    /// </summary>
    public static LevelInfo[] m_LevelTable = null;
    public static SuvivalItemInfo[] m_SuvivalItemTable;
    public static Dictionary<string, SkillInfo> m_SkillTable;
    public static Dictionary<string, ItemInfo> m_ItemTable;
    public static EnchantPriceInfo[] m_EnchantPriceTable;
    public static List<string> m_StanceList;
    public static List<string> m_MystiqueList;
    public static List<string> m_ArtifactList;
    public static Dictionary<string, StancePriceInfo> m_StancePriceTable;
    public static Dictionary<int,StancePriceInfo> m_MystiqueSlotLimitTable;
    public static Dictionary<int, StancePriceInfo> m_ArtifactSlotLimitTable;
    public static Dictionary<string,StancePriceInfo> m_MystiqueLimitTable;
    public static Dictionary<int, DailyMissionInfo> m_DailyMissionTable;
    public static Dictionary<string, List<GamblingInfo>> m_GamblingTable;
    /// <summary>
    /// Private, so enemy data is read only through GetExp, GetCoin, GetAttack and GetScore, which
    /// look it up by enemy type string.
    /// </summary>
    private static Dictionary<string, EnemyInfo> m_EnemyInfoTable;
    public static ShopInfo[] m_ShopInfoTable;
    public static RankRewardInfo[] m_RankInfoTable;
    public static AttendRewardInfo[] m_AttendTable;
    public static AchievementInfo[] m_AchievementTable;
    static bool m_bLocaleLoaded;

	public static bool IsLoaded
	{
		// Only the tables listed here gate loading, along with the locale flag. The item-type
		// lists and the slot and mystique limit tables are filled in the same callbacks as
		// m_ItemTable and m_StancePriceTable, so they are set whenever those are.
		get { return m_LevelTable != null && m_SuvivalItemTable != null && m_SkillTable != null && m_ItemTable != null && m_EnchantPriceTable != null
                          && m_StancePriceTable != null && m_DailyMissionTable != null && m_GamblingTable != null && m_EnemyInfoTable != null
                           && m_ShopInfoTable != null && m_RankInfoTable != null && m_AttendTable != null 
            && m_AchievementTable != null 
            && m_bLocaleLoaded; }
	}
	
	/// <summary>
	/// Clears the tables that IsLoaded checks, which makes IsLoaded false so that the next Load
	/// call reissues every request.
	/// </summary>
	public static void Flush()
	{
		m_LevelTable = null;
        m_SuvivalItemTable = null;
        m_SkillTable = null;
        m_ItemTable = null;
        m_EnchantPriceTable = null;
        m_StancePriceTable = null;
        m_DailyMissionTable = null;
        m_GamblingTable = null;
        m_EnemyInfoTable = null;
        m_ShopInfoTable = null;
        m_RankInfoTable = null;
        m_AttendTable = null;
        m_AchievementTable = null;
        m_bLocaleLoaded = false;

    }

    /// <summary>
    /// Levels are 1-based while the array is 0-based, so player level 3 reads m_LevelTable[2]. A
    /// level above the table length throws IndexOutOfRangeException.
    /// </summary>
    public static LevelInfo CurrentLevelInfo { get { return m_LevelTable == null ? null : m_LevelTable[PlayerInfo.Instance.m_Level - 1]; } }
    public static LevelInfo GetLevelInfo(int iLevel)
    {
        // Unlike CurrentLevelInfo, this uses iLevel directly as the array index with no offset.
        return m_LevelTable == null ? null : m_LevelTable[iLevel];
    }
	
	public static int GetExp( string type, bool isSurvivial )
	{
		// The result is truncated toward zero. For example, exp 15 in survival with
		// survivalExpFactor 1.5 gives 22.5, which becomes 22. An unknown type throws
		// KeyNotFoundException from the dictionary indexer.
		return (int)( m_EnemyInfoTable[ type ].exp * ( isSurvivial ? Config.Instance.survivalExpFactor : 1.0f ) );
	}
	
	public static int GetCoin( string type, bool isSurvivial )
	{
		// Works like GetExp but uses survivialCoinFactor. For example, money 7 with factor 2.0
		// gives 14, while outside survival the factor is 1.0 and the value stays 7.
		return (int)( m_EnemyInfoTable[ type ].money * ( isSurvivial ? Config.Instance.survivialCoinFactor : 1.0f ) );
	}
	
	public static float GetAttack( string type, bool isSurvivial )
	{
		return m_EnemyInfoTable[ type ].attack;
	}
	
	public static int GetScore( string type, bool isSurvivial )
	{
		return m_EnemyInfoTable[ type ].score;
	}

    public static void Load()
    {
        // Returns early only when every gated table is present. A partial load reissues all
        // requests, including those for tables that already arrived.
        if (IsLoaded) return;

        WWWData.RequestReadFromGoogleDrive(4, (WWWData levelInfoData) =>
        {
            m_LevelTable = levelInfoData.GetInstance<LevelInfo[]>();
        });

        WWWData.RequestReadFromGoogleDrive(5, (WWWData itemInfoData) =>
        {
            m_SuvivalItemTable = itemInfoData.GetInstance<SuvivalItemInfo[]>();
        });

        WWWData.RequestReadFromGoogleDrive(6, (WWWData itemInfoData) =>
        {
            var items = itemInfoData.GetInstance<ItemInfo[]>();
            // An empty payload leaves m_ItemTable null, so IsLoaded stays false. Rows with a
            // duplicate index overwrite earlier ones, and the last one wins.
            if (items.Length > 0)
            {
                m_ItemTable = new Dictionary<string, ItemInfo>();
                m_StanceList = new List<string>();
                m_MystiqueList = new List<string>();
                m_ArtifactList = new List<string>();
                foreach (var item in items)
                {
                    m_ItemTable[item.index] = item;
                    // Item types other than these three go only into m_ItemTable and are not added
                    // to any list.
                    switch (item.itemType)
                    {
                        case "Stance":
                            m_StanceList.Add(item.index);
                            break;
                        case "Mystique":
                            m_MystiqueList.Add(item.index);
                            break;
                        case "Artifact":
                            m_ArtifactList.Add(item.index);
                            break;
                    }
                }
            }
        });

        WWWData.RequestReadFromGoogleDrive(20, (WWWData itemInfoData) =>
        {
            m_EnchantPriceTable = itemInfoData.GetInstance<EnchantPriceInfo[]>();
        });

        WWWData.RequestReadFromGoogleDrive(1, (WWWData www) =>
        {
            var skills = www.GetInstance<SkillInfo[]>();
            // As with items, an empty skill sheet leaves m_SkillTable null, and a repeated skill
            // index keeps the later row.
            if (skills.Length > 0)
            {
                m_SkillTable = new Dictionary<string, SkillInfo>();
                foreach (var skill in skills)
                {
                    m_SkillTable[skill.index] = skill;
                }
            }
        });

        WWWData.RequestReadFromGoogleDrive(7, (WWWData www) =>
        {
            var prices = www.GetInstance<StancePriceInfo[]>();
            if (prices.Length > 0)
            {
                m_StancePriceTable = new Dictionary<string, StancePriceInfo>();
                m_MystiqueSlotLimitTable = new Dictionary<int, StancePriceInfo>();
                m_ArtifactSlotLimitTable = new Dictionary<int, StancePriceInfo>();
                m_MystiqueLimitTable = new Dictionary<string, StancePriceInfo>();
                foreach (var price in prices)
                {
                    // Rows are routed by type. Slot rows are keyed by their int index, Mystique
                    // rows by the index as a string, and any other type by the type string itself,
                    // so two rows of the same other type leave only the last one.
                    if (price.type == "MystiqueSlot")
                        m_MystiqueSlotLimitTable[price.index] = price;
                    else if (price.type == "ArtifactSlot")
                        m_ArtifactSlotLimitTable[price.index] = price;
                    else if (price.type == "Mystique")
                        m_MystiqueLimitTable[price.index.ToString()] = price;
                    else
                        m_StancePriceTable[price.type] = price;
                }
            }
        });

        WWWData.RequestReadFromGoogleDrive(11, (WWWData www) =>
        {
            // The dictionary is created before the empty check, so an empty gambling sheet still
            // satisfies IsLoaded.
            m_GamblingTable = new Dictionary<string, List<GamblingInfo>>();
            var gamblings = www.GetInstance<GamblingInfo[]>();
            if (gamblings.Length > 0)
            {
                List<GamblingInfo> group = null;
                foreach (var gambling in gamblings)
                {
                    // Rows are grouped by groupID, keeping sheet order within each group. For
                    // example, rows A, B, A produce group A with two entries and group B with one.
                    if (m_GamblingTable.ContainsKey(gambling.groupID))
                    {
                        group = m_GamblingTable[gambling.groupID];
                    }
                    else
                    {
                        group = new List<GamblingInfo>();
                        m_GamblingTable.Add(gambling.groupID, group);
                    }
                    group.Add(gambling);
                }

                // 그룹별 확률의 합이 100인지 확인
                foreach (var groupID in m_GamblingTable.Keys)
                {
                    float totalRate = 0f;
                    foreach (var gambling in m_GamblingTable[groupID])
                    {
                        totalRate += gambling.rate;
                    }
                    // This check only logs. A group whose rates are 50 and 30 (total 80) is still
                    // kept and used.
                    if (totalRate != 100f)
                    {
                        Util.DebugLog("Gambling Data Error!! ID : " + groupID);
                    }
                }
            }
        });

        WWWData.RequestReadFromGoogleDrive(12, (WWWData www) =>
        {
            var missions = www.GetInstance<DailyMissionInfo[]>();
            if (missions.Length > 0)
            {
                // Missions are keyed by their int index, and a repeated index keeps the later row.
                m_DailyMissionTable = new Dictionary<int, DailyMissionInfo>();
                foreach (var mission in missions)
                {
                    m_DailyMissionTable[mission.index] = mission;
                }
            }
        });

        WWWData.RequestReadFromGoogleDrive(13, (WWWData www) =>
        {
            var enemies = www.GetInstance<EnemyInfo[]>();
            if (enemies.Length > 0)
            {
                m_EnemyInfoTable = new Dictionary<string, EnemyInfo>();
                foreach (var enemy in enemies)
                {
                    // Keyed by the type string that GetExp, GetCoin, GetAttack and GetScore
                    // receive.
                    m_EnemyInfoTable[enemy.type] = enemy;
                }
            }
        });

        WWWData.RequestReadFromGoogleDrive(16, (WWWData www) =>
        {
            m_ShopInfoTable = www.GetInstance<ShopInfo[]>();
        });

        WWWData.RequestReadFromGoogleDrive(17, (WWWData www) =>
        {
            m_RankInfoTable = www.GetInstance<RankRewardInfo[]>();
        });

        WWWData.RequestReadFromGoogleDrive(19, (WWWData www) =>
        {
            m_AttendTable = www.GetInstance<AttendRewardInfo[]>();
        });

        WWWData.RequestReadFromGoogleDrive(27, (WWWData www) =>
        {
            m_AchievementTable = www.GetInstance<AchievementInfo[]>();
        });

        WWWData.RequestReadFromGoogleDrive(14, (WWWData www) =>
        {
            Localization.LoadCSV(www.Bytes);
            Localization.language = Localization.language;
            // Set last, after the CSV is loaded and the language is assigned, so IsLoaded becomes
            // true only once both steps have completed.
            m_bLocaleLoaded = true;
        });
    }

    /////////////////////////////////////////////////////////////
    // 로드용 클래스들
    /////////////////////////////////////////////////////////////
    public class LevelInfo
    {
        public int level;
        public int nextExp;
        public int scoreBonusRate;
        public int rewardValueMoney;
        public int rewardValueCash;
    }

    public class SuvivalItemInfo
    {
        public int index;
        public string name;
        public float value;
        public int price;
        public string icon;
        public string desc;
    }

    public class ItemInfo
    {
        public string index;
        public string name;
        public string itemType;
        public string classType;
        public string grade;
        public string abiliity;
        public int price;
        public int sellPrice;
        public string enchantPriceType;
        public string icon;
        public string desc;
        public string miniDesc;
        public int gatchaRate;
    }

    public class EnchantPriceInfo
    {
        public int MantisL;
        public int DrunkenL;
        public int CraneL;
        public int EagleL;
        public int TigerL;
        public int ArtifactA;
        public int ArtifactB;
        public int ArtifactC;
        public int MystiqueA;
        public int MystiqueB;
        public int MystiqueC;
        public float ArtifactARate;
        public float ArtifactBRate;
        public float ArtifactCRate;
        public int ArtifactACash;
        public int ArtifactBCash;
        public int ArtifactCCash;
        public float MystiqueARate;
        public float MystiqueBRate;
        public float MystiqueCRate;
        public int MystiqueACash;
        public int MystiqueBCash;
        public int MystiqueCCash;
    }

    public class SkillInfo
    {
        public string index;
        public string name;
        public string action;
        public string target;
        public string activeType;
        public int activeCount;
        public float time;
        public float value1;
        public float value2;
        public string enchantType;
        public float enchantValue;
        public string desc;
    }

    public class StancePriceInfo
    {
        public string type;
        public int index;
        public string limitType;
        public int limitValue;
        public string buyType;
        public int buyValue;
        public string limitBuyType;
        public int limitBuyValue;
    }

    public class GamblingInfo
    {
        public string groupID;
        public string type;
        public int itemIndex;
        public int count;
        public float rate;

    }

    public class DailyMissionInfo
    {
        public int index;
        public string takeType;
        public string missionType1;
        public string missionType2;
        public string target;
        public int targetValue;
        public string rewardType;
        public int rewardValue1;
        public int rewardValue2;
        public string desc_localkey;

        public string localizedDesc
        {
            get
            {
                // Formats with thousands separators and no decimals, so 12345 becomes "12,345" and
                // 0 stays "0".
                string target = string.Format("{0}", targetValue.ToString("#,##0"));
                string missionType = string.Empty;
                // A missionType1 value matching none of the cases leaves missionType empty, and
                // that empty string is still passed as an argument.
                switch(missionType1)
                {
                    case "Survivor":
                        missionType = Locale.Get("~Survival");
                        break;
                    case "Stage":
                        missionType = Locale.Get("~Stage");
                        break;
                    case "Shop":
                        missionType = Locale.Get("~Shop");
                        break;

                }
                // The localized text is looked up by desc_localkey and receives the formatted
                // target followed by the mission type name as format arguments.
                return Locale.Get(desc_localkey, target, missionType);
            }
        }
    }
    public class EnemyInfo
    {
        public string type;
        public int attack;
        public int score;
        public int money;
        public int exp;
    }

    public class ShopInfo
    {
        public int itemID;
        public string productType;
        public string productID;
        public string amount;
        public string name;
        public string desc;
        public string priceKr;
        public string priceUs;
        public int moreAmount;
        public int morePercent;
        public string iconName;
        public int price;
    }

    public class RankRewardInfo
    {
        public int index;
        public string name;
        public string first;
        public string second;
        public string third;
        public string tenthOver;
        public string fiftiethOver;
        public string hundredthOver;
    }

    public class AttendRewardInfo
    {
        public int index;
        public string type;
        public int value;
    }

    public class AchievementInfo
    {
        public int index;
        public string id;
        public string name;
        public string desc;
        public string type;
        public float step;
        public int reward;
        public int gpgsXp;
        public string icon;

        public bool bIsDone;
    }
}
