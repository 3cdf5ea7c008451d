/*
 * On click, looks up iItemIndex as a string key in GameInfo.m_ItemTable, hands that item to the
 * shop book info view with an empty equip string and opens the info panel; index 0 does nothing.
 */
using UnityEngine;

public class UI_MapItemIconInfo : MonoBehaviour
{
    public UI_ShopItem_BookInfo m_UI_ShopItem_BookInfo;
    public GameObject m_Info_Panel;
    public int iItemIndex;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        if(iItemIndex != 0)
        {
            GameInfo.ItemInfo Info = GameInfo.m_ItemTable[iItemIndex.ToString()];
            m_UI_ShopItem_BookInfo.m_ItemInfo = Info;
            m_UI_ShopItem_BookInfo.EquipString = string.Empty;
            m_Info_Panel.SetActive(true);
        }
    }
}
