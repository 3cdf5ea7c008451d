/*
 * Mission window with a daily mission tab and an achievement tab that share one grid; only the tab
 * whose toggle is checked is built. Each list clears the grid, clones the template row for each
 * entry and repositions the grid. Achievements are sorted in place and reduced to one entry per
 * type before being shown. The lists are built on every enable except the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Mission : MonoBehaviour
{
    public GameObject m_Item;
    public UIGrid m_Grid;
    public UIToggle m_MissionToggle;
    public UIToggle m_ToggleAchieve;

    private bool m_bFirst = true;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDisable()
    {
    }

    void OnEnable()
    {
        // The first enable builds nothing; the lists are built from the second enable onward.
        if(m_bFirst)
        {
            m_bFirst = false;
        }
        else
        {
            SetMissionList();
            SetAchieveList();
        }        
    }

    public void SetGridClear()
    {
        if (m_Grid.transform.childCount > 0)
        {
            for (int i = 0; i < m_Grid.transform.childCount; ++i)
            {
                Destroy(m_Grid.transform.GetChild(i).gameObject);
            }
        }
    }

    public void SetMissionList()
    {
        if(m_MissionToggle.isChecked)
        {
            SetGridClear();
            m_Item.SetActive(true);

            // Two passes put finished missions (a == 0) above unfinished ones (a == 1).
            for (int a = 0; a < 2; a++)
            {
                bool bIsDone = true;
                if (a == 1) bIsDone = false;

                for (int i = 0; i < MissionManager.Instance.m_MissionList.Count; i++)
                {
                    if (MissionManager.Instance.m_MissionList[i].m_bSuccess == bIsDone)
                    {
                        GameObject item = Instantiate(m_Item) as GameObject;

                        item.transform.parent = m_Grid.transform;
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localScale = Vector3.one;

                        UI_MissionInfo MissionCS = item.GetComponent<UI_MissionInfo>();
                        MissionCS.Set(MissionManager.Instance.m_MissionList[i]);
                    }
                }
            }

            m_Item.SetActive(false);
            m_Grid.repositionNow = true;
            UIManager.Instance.UIGridResetPosition(m_Grid);
        }        
    }

    public void SetAchieveList()
    {
        if(m_ToggleAchieve.isChecked)
        {
            SetGridClear();

            Dictionary<string, GameInfo.AchievementInfo> achieveList = new Dictionary<string, GameInfo.AchievementInfo>();
            // Sorts the shared GameInfo.m_AchievementTable itself, not a copy, so its order stays
            // changed for other code.
            System.Array.Sort(GameInfo.m_AchievementTable, new System.Comparison<GameInfo.AchievementInfo>(Sorting));
            foreach (GameInfo.AchievementInfo info in GameInfo.m_AchievementTable)
            {
                // One entry is kept per type. An open entry replaces a higher-step entry, and a
                // done entry replaces a lower-step one. For a type with step 1 done and steps 2
                // and 3 open, step 2 is kept in either open order and done step 1 does not replace
                // it.
                if (achieveList.ContainsKey(info.type))
                {
                    if (info.bIsDone == false && achieveList[info.type].step > info.step
                        || info.bIsDone == true && achieveList[info.type].step < info.step)
                    {
                        achieveList[info.type] = info;
                    }
                }
                else
                {
                    achieveList.Add(info.type, info);
                }
            }

            m_Item.SetActive(true);
            foreach (GameInfo.AchievementInfo info in achieveList.Values)
            {
                GameObject item = Instantiate(m_Item) as GameObject;
                item.transform.parent = m_Grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;

                UI_MissionInfo MissionCS = item.GetComponent<UI_MissionInfo>();
                MissionCS.Set(info);
            }
            m_Item.SetActive(false);

            m_Grid.repositionNow = true;
            UIManager.Instance.UIGridResetPosition(m_Grid);
        }
    }

    /// <summary>
    /// Orders achievements that are not done first, then those whose progress has reached their
    /// step, then by index; the same reference compares equal.
    /// </summary>
    private int Sorting(GameInfo.AchievementInfo a, GameInfo.AchievementInfo b)
    {
        if (a == b) return 0;

        // All three keys are computed before any is checked, so progress is read twice on every
        // comparison.
        int[] sortNums = new int[] {
            a.bIsDone.CompareTo(b.bIsDone),
            (AchieveManager.CheckAchievement(a, false) >= a.step ? -1 : 1).CompareTo(AchieveManager.CheckAchievement(b, false) >= b.step ? -1 : 1),
            a.index.CompareTo(b.index)
        };

        foreach (int comparison in sortNums)
        {
            if (comparison != 0) return comparison;
        }
        return 0;
    }
}
