using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lobby character panel: the equipped stance and item slots, the nickname, the present points and
/// the badges for mail, friend requests, claimable missions and newly unlocked store items.
/// </summary>
public class UI_OPMainLobby_Character : MonoBehaviour
{
	public static UI_OPMainLobby_Character Instance;

	public UISlot m_StanceSlot;
	public GameObject m_StanceMaxEffect;	// shown for a fully enchanted stance
	public UISlotEquip[] m_MystiqueSlots;
	public UISlotEquip[] m_ArtifactSlots;
	public UILabel m_LabelNickName;
	public UILabel m_LabelPresent;
	public GameObject m_MailBadge;
	public UILabel m_LabelMailCount;
	public GameObject m_FriendBadge;
	public UILabel m_LabelFriendCount;
	public GameObject m_MissionBadge;
	public GameObject m_NewStanceMark;
	public GameObject m_NewMystiqueMark;
	public GameObject m_NewArtifactMark;

	public bool m_bNewStance;
	public bool m_bNewMystique;
	public bool m_bNewAritfact;

	int m_iLevel;	// level seen last, 0 before the first draw

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	void Update()
	{
		PlayerInfo player = PlayerInfo.Instance;
		// Drawn once the player's items are built (SkillManager.Load).
		if (!player.m_bIsLogined || !GameInfo.IsLoaded || SkillManager.Instance == null || !SkillManager.IsLoaded()) return;
		if (m_iLevel != player.m_Level)
		{
			if (m_iLevel == 0)
			{
				SetStanceEffect();
				SetItemSlot();
				SetNickName();
				SetBadges();
			}
			else
			{
				// Items whose level limit the player just passed are new in their store.
				m_bNewStance |= IsUnlocked(GameInfo.m_StancePriceTable.Values, player.m_Level);
				m_bNewMystique |= IsUnlocked(GameInfo.m_MystiqueLimitTable.Values, player.m_Level);
				m_bNewAritfact |= IsUnlocked(GameInfo.m_ArtifactSlotLimitTable.Values, player.m_Level);
			}
			m_iLevel = player.m_Level;
		}
		m_NewStanceMark.SetActive(m_bNewStance);
		m_NewMystiqueMark.SetActive(m_bNewMystique);
		m_NewArtifactMark.SetActive(m_bNewAritfact);
	}

	bool IsUnlocked(IEnumerable<GameInfo.StancePriceInfo> prices, int level)
	{
		foreach (GameInfo.StancePriceInfo price in prices)
		{
			if (price.limitType == "Level" && m_iLevel < price.limitValue && price.limitValue <= level) return true;
		}
		return false;
	}

	public void SetStanceEffect()
	{
		Item stance = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance];
		m_StanceSlot.Set(stance);
		m_StanceMaxEffect.SetActive(stance.IsFullEnchant);
	}

	public void SetItemSlot()
	{
		SetSlots(m_MystiqueSlots, PlayerInfo.Instance.m_EquipedMystiques, PlayerInfo.Instance.m_EquipedMystiquesSlot, ItemManager.m_Mystiques, true);
		SetSlots(m_ArtifactSlots, PlayerInfo.Instance.m_EquipedArtifacts, PlayerInfo.Instance.m_EquipedArtifactsSlot, ItemManager.m_Artifacts, false);
	}

	// As in UI_SkillStore.SetSkillSlot: slot numbers are 1-based and lock by the owned slot count.
	void SetSlots(UISlotEquip[] slots, List<int> ids, List<int> slotNums, Dictionary<int, Item> items, bool bMystique)
	{
		Item none = null;
		for (int i = 0; i < slots.Length; i++) slots[i].Set(none, i + 1, bMystique);
		for (int i = 0; i < ids.Count; i++) slots[slotNums[i]].Set(items[ids[i]], slotNums[i] + 1, bMystique);
	}

	/// <summary>
	/// Asks the server again for the mail and friend lists and redraws the badges from them.
	/// </summary>
	public void SendCheckCountInfo()
	{
		PlayerInfo.Instance.MessageList((HttpNetwork.Packet p, bool success) =>
		{
			if (success) PlayerInfo.Instance.m_MesssageCount = ((CustomNetwork.MESSAGELIST)p).messages.Length;
			PlayerInfo.Instance.FriendList((HttpNetwork.Packet p2, bool success2) => SetBadges());
		});
	}

	void SetBadges()
	{
		SetMessageCount(false);
		SetFriendRequestCount();
		m_MissionBadge.SetActive(MissionManager.Instance.m_MissionList.Exists((MissionManager.Mission m) => m.m_bSuccess));
	}

	public void SetFriendRequestCount()
	{
		int count = PlayerInfo.Instance.m_friendRequestCount;
		m_FriendBadge.SetActive(count > 0);
		m_LabelFriendCount.text = count.ToString();
	}

	/// <summary>
	/// bAll: every message was received; otherwise the count is the one the server's last reply
	/// brought (a receive's reply already counts the received message out).
	/// </summary>
	public void SetMessageCount(bool bAll)
	{
		PlayerInfo player = PlayerInfo.Instance;
		if (bAll) player.m_MesssageCount = 0;
		m_MailBadge.SetActive(player.m_MesssageCount > 0);
		m_LabelMailCount.text = player.m_MesssageCount.ToString();
	}

	/// <summary>
	/// Called every frame by the lobby top bar.
	/// </summary>
	public void SetPresentLable()
	{
		m_LabelPresent.text = ((int)PlayerInfo.Instance.m_PresentPoint).ToString();
	}

	public void SetNickName()
	{
		m_LabelNickName.text = PlayerInfo.Instance.m_Nickname;
	}
}
