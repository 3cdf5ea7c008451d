/*
 * Combines a player's owned item record with its GameInfo item row and builds one Skill per
 * ability index listed in that row. Descriptions, turn counts and enhancement prices are derived
 * from the record's current level. LevelUp raises that level, saves it, and then pushes the new
 * level into every Skill so that their values follow. GameInfo's item, skill and enchant price
 * tables must be loaded before an Item is built or priced.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Item
{
    public eItemType m_ItemType;
    public PlayerInfo.ItemUserInfo m_UserInfo;
    public GameInfo.ItemInfo m_Info;
    public List<Skill> m_AbilityList = new List<Skill>();
    public Item(PlayerInfo.ItemUserInfo info)
    {
        m_UserInfo = info;
        // Throws KeyNotFoundException when itemIndex is not in the item table. Enum.Parse on the
        // next line throws if itemType is not an eItemType name.
        m_Info = GameInfo.m_ItemTable[info.itemIndex];
        m_ItemType = (eItemType)System.Enum.Parse(typeof(eItemType), m_Info.itemType);
        var abilityStrings = m_Info.abiliity;
        var indexArray = Util.SplitForParsing(abilityStrings);   // ','로 분리하여 필요한 index를 얻는다.
        foreach (var idx in indexArray)
        {
            // Every ability index must exist in m_SkillTable. Each Skill starts at the record's
            // current level.
            m_AbilityList.Add(new Skill(GameInfo.m_SkillTable[idx], info.level, info.itemIndex));
        }
    }

    public bool IsFullEnchant { get { return m_UserInfo.IsFullEnchant; } }
    public bool IsHat { get { return m_ItemType == eItemType.Artifact && !string.IsNullOrEmpty(m_Info.classType); } }
    /// <summary>
    /// Reads only the first ability, and an item with no abilities throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public bool IsHaveType { get { return m_AbilityList[0].ActiveType == Skill.eActiveType.Have; } }

    public string GetDesc(bool bNext = false)
    {
        var bFirst = true;
        var desc = string.Empty;
        foreach(var skill in m_AbilityList)
        {
            // Puts a newline between skill descriptions but not before the first, so skills "A"
            // and "B" give "A\nB".
            if (bFirst) bFirst = false;
            else
                desc += "\n";
            desc += skill.GetDesc(bNext);
        }
        return desc;
    }

    public int GetTurn(bool bNext = false)
    {
        int turn = 0;
        foreach (var skill in m_AbilityList)
        {
            // The turn is activeCount minus the Turn enchant value at this level, or at the next
            // level when bNext is set. For example, 10 minus 3 gives 7, which is returned at once.
            // If no skill gives a positive value, the last computed value is returned, and 0 is
            // returned when the list is empty.
            turn = skill.Info.activeCount - (int)skill.GetEnchantValue(Skill.eEnchantType.Turn, (bNext ? m_UserInfo.level + 1 : m_UserInfo.level) );
            if (turn > 0) break;
        }
        return turn;
    }

    public float GetSkillValue(string target)
    {
        foreach(var skill in m_AbilityList)
        {
            if (skill.Info.target == target) return skill.Value1;
        }
        return 0;
    }

    public Skill GetPassiveSkill(string target)
    {
        foreach (var skill in m_AbilityList)
        {
            if (skill.Info.target == target) return skill;
        }
        return null;
    }

    public Skill GetUnionSkill()
    {
        foreach (var skill in m_AbilityList)
        {
            if (skill.Info.action == "Union") return skill;
        }
        return null;
    }

    #region Enhance Price
    public int CashPrice
    {
        get
        {
            // The enchant price table is indexed by level minus one, so level 1 reads row 0.
            var iterInfo = GameInfo.m_EnchantPriceTable[m_UserInfo.level - 1];
            // Only artifact and mystique types have a cash price. Stance types such as MantisL
            // fall to the default case.
            switch (m_Info.enchantPriceType)
            {
                case "ArtifactA":
                    return iterInfo.ArtifactACash;
                case "ArtifactB":
                    return iterInfo.ArtifactBCash;
                case "ArtifactC":
                    return iterInfo.ArtifactCCash;

                case "MystiqueA":
                    return iterInfo.MystiqueACash;
                case "MystiqueB":
                    return iterInfo.MystiqueBCash;
                case "MystiqueC":
                    return iterInfo.MystiqueCCash;
                default:
                    Debug.LogError("Invalid enchantPriceType");
                    // On an unknown type, returns int.MaxValue so that the price exceeds any int
                    // balance.
                    return int.MaxValue;
            }
        }
    }

    public int EnchantPrice
    {
        get
        {
            var iterInfo = GameInfo.m_EnchantPriceTable[m_UserInfo.level - 1];
            switch (m_Info.enchantPriceType)
            {
                case "MantisL":
                    return iterInfo.MantisL;
                case "DrunkenL":
                    return iterInfo.DrunkenL;
                case "CraneL":
                    return iterInfo.CraneL;
                case "EagleL":
                    return iterInfo.EagleL;
                case "TigerL":
                    return iterInfo.TigerL;

                case "ArtifactA":
                    return iterInfo.ArtifactA;
                case "ArtifactB":
                    return iterInfo.ArtifactB;
                case "ArtifactC":
                    return iterInfo.ArtifactC;

                case "MystiqueA":
                    return iterInfo.MystiqueA;
                case "MystiqueB":
                    return iterInfo.MystiqueB;
                case "MystiqueC":
                    return iterInfo.MystiqueC;
                default:
                    Debug.LogError("Invalid enchantPriceType");
                    return int.MaxValue;
            }
        }
    }
    #endregion

    public int LevelUp()
    {
        // The level is raised and PlayerInfo.Save is called before the skills are updated.
        m_UserInfo.level++;
        PlayerInfo.Save();

        // 능력치를 새개체가 계산하도록함.
        foreach(var skill in m_AbilityList)
        {
            skill.Level = m_UserInfo.level;
        }

        return m_UserInfo.level;
    }
}
