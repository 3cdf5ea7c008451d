/*
 * Builds a stance store list once, cloning the template row for each entry of
 * GameInfo.m_StanceList into a UIGrid, and on later opens only refreshes the existing rows. Each
 * row gets its index and a reference back to this store, so selecting one row can reset every
 * other row. Opening the store also clears the lobby's new-stance flag.
 */
using UnityEngine;

public class UI_FistStore : MonoBehaviour
{
    public static UI_FistStore Instance;
    public GameObject scrollViewTempGo;
    public GameObject scrollUIGird;
    public GameObject ExitBtn;

    UIStance[] stanceViews = null;

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Rows are created only on the first enable, so the row count is fixed at that moment;
        // stances added to m_StanceList later get no row.
        if (stanceViews == null)
        {
            MakeScrollView();
        }

        else
        {
            RefreshStanceInfo();
        }

        UI_OPMainLobby_Character.Instance.m_bNewStance = false;
    }

    void MakeScrollView()
    {
        int amount = GameInfo.m_StanceList.Count;

        stanceViews = new UIStance[amount];

        for (int i = 0; i < amount; ++i)
        {
            GameObject item = Instantiate(scrollViewTempGo) as GameObject;

            stanceViews[i] = item.GetComponent<UIStance>();

            item.transform.parent = scrollUIGird.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            stanceViews[i].SetStance(i);
            stanceViews[i].m_FistStoreUI = this;
        }

        scrollUIGird.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Resets every row except the one at index; a negative or out-of-range index resets them all.
    /// </summary>
    public void ResetUISelectedStance(int index)
    {
        for (int i = 0; i < stanceViews.Length; ++i)
            if (i != index) stanceViews[i].ResetUI();
    }

    public void RefreshStanceInfo()
    {
        foreach (UIStance stance in stanceViews)
            stance.RefreshInfo();
    }
}
