/*
 * Holds the player's state in one component and wraps every server request. Each public request
 * method passes the caller's callback through Done. On ERROR 0, Done applies the reply's USERINFO
 * counters, then the request's own step, and only then calls the caller back. Changes to m_Items
 * or the equipped lists are followed by ItemManager.CreateInven, so the Item dictionaries and
 * equipped skills stay in step with them. Stamina refill, experience levels and the play-code mask
 * are worked out locally, and Save is called after each change to a field the phone keeps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's whole state: account, counters, owned and equipped items, stages, friends and
/// options. A hidden object kept across scenes, created on first use. Requests go through
/// ServerManager.Network; a reply's counters and the request's own effect are applied before the
/// caller's callback runs with success = (ERROR == 0). Login id/pw, player id, the Google flag,
/// sound, vibration and tutorial flags and the boosters (the phone keeps them) are kept in
/// PlayerPrefs. A guest plays offline: replies are empty packets, so local state is kept.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
	/// <summary>
	/// p is the reply packet, which callers may cast to the request's packet type; success is false
	/// whenever ERROR is not 0.
	/// </summary>
	public delegate void OnResult(HttpNetwork.Packet p, bool success);

	/// <summary>
	/// Each value's number is its bit in TutorialFlags, so the order must not change: Mystique is
	/// 2, which gives bit value 4.
	/// </summary>
	public enum eTutorialStep { Brawler, Artifact, Mystique, Suvival, TheOne, SmashRound }

	/// <summary>
	/// Filled as a whole by CalculateCharacterStat from SkillManager's passive skills; DefenseRate
	/// and MissDelay read it.
	/// </summary>
	public struct StatInfo
	{
		public float m_fLife, m_fDef, m_fDodge, m_fMissDelay, m_fMystiqueHeal;
		public float m_fWeaponUsePoint, m_fBallUsePoint, m_fFistPoint;
		public float m_fPointFactor, m_fMoneyFactor, m_fExpFactor, m_fHealFactor, m_fTimeFactor;
		public float m_fFreeheatPointFactor, m_fTheOneGageFactor, m_fGreyPointFactor, m_fGreyMoneyFactor;

		// Factors are multipliers that skills raise by Value/100, so they start at 1; the rest start at 0.
		public void Reset()
		{
			// Zeroes every field first, so no value from an earlier calculation survives into the
			// new one.
			this = new StatInfo();
			m_fPointFactor = m_fMoneyFactor = m_fExpFactor = m_fHealFactor = m_fTimeFactor = 1f;
			m_fFreeheatPointFactor = m_fTheOneGageFactor = m_fGreyPointFactor = m_fGreyMoneyFactor = 1f;
		}
	}

	public class ItemUserInfo
	{
		public int id;           // user item id, 0 = not owned
		public string itemIndex; // key of GameInfo.m_ItemTable
		public int level = 1;    // 1..8

		/// <summary>
		/// Level 8 is the top of the 1..8 range.
		/// </summary>
		public bool IsFullEnchant { get { return level >= 8; } }

		public ItemUserInfo() { }
		/// <summary>
		/// Copies the server's item id, table key and level.
		/// </summary>
		public ItemUserInfo(CustomNetwork.ServerItemInfo info)
		{
			id = info.itemID;
			itemIndex = info.itemOriginalID;
			level = info.level;
		}
	}

	public class UserSimpleInfo
	{
		public int m_iUserID, m_iRank, m_ilevel, m_iScore;
		public string m_NickName, m_AccessTime;
		public ItemUserInfo m_StanceInfo;
		public List<ItemUserInfo> m_MystiqueInfos, m_ArtifactInfos;
		public DateTime m_PresentDate, m_PlayDate;

		/// <summary>
		/// A FriendInfo also carries gift, play and access times; for plain ranking entries the two
		/// dates stay default and m_AccessTime stays null.
		/// </summary>
		public UserSimpleInfo(CustomNetwork.RankInfo info)
		{
			m_iUserID = info.userID;
			m_iRank = info.rank;
			m_ilevel = info.level;
			m_iScore = info.score;
			m_NickName = info.nickname;
			// A player with no character gives a null stance.
			m_StanceInfo = info.character == null ? null : new ItemUserInfo(info.character);
			m_MystiqueInfos = ToItems(info.skills);
			m_ArtifactInfos = ToItems(info.treasures);
			CustomNetwork.FriendInfo friend = info as CustomNetwork.FriendInfo;
			if (friend != null)
			{
				m_PresentDate = Since(friend.presentTime);
				m_PlayDate = Since(friend.playTime);
				m_AccessTime = friend.accessTime;
			}
		}

		/// <summary>
		/// Turns a count of seconds ago into local time: 3600 gives one hour before now, and any
		/// negative count gives DateTime.MinValue.
		/// </summary>
		static DateTime Since(long seconds) { return seconds < 0 ? DateTime.MinValue : DateTime.Now.AddSeconds(-seconds); }

		/// <summary>
		/// A null array gives an empty list, so callers can loop without a check.
		/// </summary>
		static List<ItemUserInfo> ToItems(CustomNetwork.ServerItemInfo[] infos)
		{
			List<ItemUserInfo> list = new List<ItemUserInfo>();
			if (infos != null)
				foreach (var info in infos) list.Add(new ItemUserInfo(info));
			return list;
		}
	}

	public class NoticeInfo
	{
		public string title, url;
		public DateTime createDate;
	}

	static PlayerInfo s_Instance;
	/// <summary>
	/// The first access creates a GameObject kept across scene loads, adds this component and runs
	/// Load, so the saved values are there before anything reads them. Later accesses return the
	/// same object.
	/// </summary>
	public static PlayerInfo Instance
	{
		get
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("PlayerInfo");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<PlayerInfo>();
				s_Instance.Load();
			}
			return s_Instance;
		}
	}

	// ==================== account
	public string m_LoginID = "", m_LoginPW = "";
	/// <summary>
	/// -1 means no player, as in Load's default and in Reset.
	/// </summary>
	public int m_PlayerID = -1;
	public bool m_bGPGLogin, m_bIsLogined;
	public string m_Nickname = "";
	public string m_ApplicationOpenURL;
	// Leaving guest mode (the splash after a guest's run) ends the guest's log-in.
	public bool guestLogin { get { return HttpNetwork.offlineMode; } set { if (!value && HttpNetwork.offlineMode) m_bIsLogined = false; HttpNetwork.offlineMode = value; } }

	// ==================== counters
	public int m_Level = 1, m_Exp, m_Money, m_Cash, m_Stamina, m_StaminaMax;
	/// <summary>
	/// Coupon counts, taken from each USERINFO reply.
	/// </summary>
	public int m_lotteryCoupon, m_lotteryHighCoupon;
	public int BuyID; // the last artifact draw, 0 = none (the next draw is discounted)
	/// <summary>
	/// Slot counts and inventory size, taken from each USERINFO reply.
	/// </summary>
	public int m_MystiqueSlot = 1, m_ArtifactSlot = 1, m_ArtifactInvenMax;
	public int m_MesssageCount, m_friendRequestCount;
	public int m_LeagueRank, m_LeagueGrade;
	/// <summary>
	/// Raised locally through AddPreasentPoint.
	/// </summary>
	public float m_PresentPoint;
	/// <summary>
	/// Booster id to count. Save writes it as space-separated "id count" pairs joined by commas,
	/// and Load reads the same format back.
	/// </summary>
	public Dictionary<int, int> m_BoosterItems = new Dictionary<int, int>();
	/// <summary>
	/// Seconds left until the next stamina point; set by Apply and counted down in UpdateStamina.
	/// </summary>
	float m_fStaminaTime;

	// ==================== tutorial
	public int m_TutorialState; // server state 0..4 (TutorialUICustom.eTutorialStep)
	/// <summary>
	/// Packed into one int by TutorialFlags for PlayerPrefs and for the server.
	/// </summary>
	public bool m_Tutorial_Brawler, m_Tutorial_Artifact, m_Tutorial_Mystique, m_Tutorial_Suvival, m_Tutorial_TheOne, m_Tutorial_SmashRound;

	// ==================== items (ItemManager.CreateInven builds the inventory from m_Items)
	public List<ItemUserInfo> m_Items = new List<ItemUserInfo>();
	public string m_EquipedStance; // itemIndex
	public List<int> m_EquipedMystiques = new List<int>(), m_EquipedMystiquesSlot = new List<int>(); // ids, 0-based slots
	/// <summary>
	/// Parallel lists: entry i of the ids goes with entry i of the slots. Fill and Equip change
	/// both together.
	/// </summary>
	public List<int> m_EquipedArtifacts = new List<int>(), m_EquipedArtifactsSlot = new List<int>();

	// ==================== stages: 1-based stage -> [grade, best score, success count]
	public Dictionary<int, List<int>> m_ClearedStages = new Dictionary<int, List<int>>();
	public int m_iMarkedStageIndex; // 1-based, 0 = none

	// ==================== social
	public List<UserSimpleInfo> m_RankingList = new List<UserSimpleInfo>();
	/// <summary>
	/// Each list is cleared and refilled as a whole by Fill.
	/// </summary>
	public List<UserSimpleInfo> m_FriendInfos = new List<UserSimpleInfo>(), m_FriendRequestInfos = new List<UserSimpleInfo>(), m_FriendFindInfos = new List<UserSimpleInfo>();
	/// <summary>
	/// EnterGame sends this friend's user id, or 0 when it is null.
	/// </summary>
	public UserSimpleInfo m_PlayFriend;

	// ==================== lobby
	public bool m_Attend, m_bShowNotice;
	/// <summary>
	/// Taken from the Login reply.
	/// </summary>
	public int m_AttendCount, m_AttendRemainDays;
	/// <summary>
	/// m_bShowNotice is set only when this text is non-empty.
	/// </summary>
	public string m_NoticeText;

	// ==================== options
	public bool isBGSoundOn { get; private set; }
	/// <summary>
	/// Like isBGSoundOn, it is loaded from PlayerPrefs and changed only through its setter method,
	/// which also saves.
	/// </summary>
	public bool isEffectSoundOn { get; private set; }
	/// <summary>
	/// NativeManager.Vibrate checks this flag before each vibration.
	/// </summary>
	public bool m_bVibrateOn;

	// ==================== fight
	public StatInfo m_Stat, m_BackupStat;
	/// <summary>
	/// System.Random.Next excludes its upper bound, so the code lies in 1..32766. Because it is
	/// never 0, Mask changes every character.
	/// </summary>
	int m_PlayCode = new System.Random().Next(1, 0x7fff);

	/// <summary>
	/// Parses the equipped stance's classType as a style. m_EquipedStance must be a key of
	/// ItemManager.m_Stances, so CreateInven must have run after the stance was set.
	/// </summary>
	public Character.eStyle CurStyle
	{
		get { return (Character.eStyle)Enum.Parse(typeof(Character.eStyle), ItemManager.m_Stances[m_EquipedStance].m_Info.classType); }
	}

	/// <summary>Damage multiplier: 1 minus the defense stat.</summary>
	public float DefenseRate { get { return Mathf.Clamp01(1f - m_Stat.m_fDef); } }

	/// <summary>Seconds of shock after a miss: 1 minus the MissDelay stat.</summary>
	public float MissDelay { get { return Mathf.Max(0f, 1f - m_Stat.m_fMissDelay); } }

	/// <summary>
	/// Bit i holds the flag of eTutorialStep i. For example, Brawler and Mystique done gives 1 | 4
	/// = 5.
	/// </summary>
	int TutorialFlags
	{
		get
		{
			bool[] f = { m_Tutorial_Brawler, m_Tutorial_Artifact, m_Tutorial_Mystique, m_Tutorial_Suvival, m_Tutorial_TheOne, m_Tutorial_SmashRound };
			int bits = 0;
			for (int i = 0; i < f.Length; i++) if (f[i]) bits |= 1 << i;
			return bits;
		}
		set
		{
			// Writes all six flags, so assigning clears every flag whose bit is 0; Login uses |=
			// so the server's flags only add to the local ones.
			for (int i = 0; i < 6; i++) SetTutorial((eTutorialStep)i, (value & (1 << i)) != 0);
		}
	}

	void SetTutorial(eTutorialStep step, bool on)
	{
		switch (step)
		{
			case eTutorialStep.Brawler: m_Tutorial_Brawler = on; break;
			case eTutorialStep.Artifact: m_Tutorial_Artifact = on; break;
			case eTutorialStep.Mystique: m_Tutorial_Mystique = on; break;
			case eTutorialStep.Suvival: m_Tutorial_Suvival = on; break;
			case eTutorialStep.TheOne: m_Tutorial_TheOne = on; break;
			case eTutorialStep.SmashRound: m_Tutorial_SmashRound = on; break;
		}
	}

	// ==================== saving
	void Load()
	{
		// The defaults give a fresh install no account, player id -1, sounds and vibration on, and
		// no tutorial flags.
		m_LoginID = PlayerPrefs.GetString("LoginID", "");
		m_LoginPW = PlayerPrefs.GetString("LoginPW", "");
		m_PlayerID = PlayerPrefs.GetInt("PlayerID", -1);
		m_bGPGLogin = PlayerPrefs.GetInt("GPGLogin", 0) == 1;
		isBGSoundOn = PlayerPrefs.GetInt("BGSound", 1) == 1;
		isEffectSoundOn = PlayerPrefs.GetInt("EffectSound", 1) == 1;
		m_bVibrateOn = PlayerPrefs.GetInt("Vibrate", 1) == 1;
		TutorialFlags = PlayerPrefs.GetInt("Tutorial", 0);
		// "3 2,7 1" gives booster 3 = 2 and booster 7 = 1. With an empty string RemoveEmptyEntries
		// yields no entries, so nothing is added.
		foreach (string b in PlayerPrefs.GetString("Boosters", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			m_BoosterItems[int.Parse(b.Split(' ')[0])] = int.Parse(b.Split(' ')[1]);
		// Sets the factors to 1 before any skill calculation runs.
		m_Stat.Reset();
	}

	public static void Save()
	{
		PlayerInfo i = Instance;
		PlayerPrefs.SetString("LoginID", i.m_LoginID);
		PlayerPrefs.SetString("LoginPW", i.m_LoginPW);
		PlayerPrefs.SetInt("PlayerID", i.m_PlayerID);
		PlayerPrefs.SetInt("GPGLogin", i.m_bGPGLogin ? 1 : 0);
		PlayerPrefs.SetInt("BGSound", i.isBGSoundOn ? 1 : 0);
		PlayerPrefs.SetInt("EffectSound", i.isEffectSoundOn ? 1 : 0);
		PlayerPrefs.SetInt("Vibrate", i.m_bVibrateOn ? 1 : 0);
		PlayerPrefs.SetInt("Tutorial", i.TutorialFlags);
		// Writes the same "id count" format that Load splits.
		PlayerPrefs.SetString("Boosters", string.Join(",", System.Linq.Enumerable.Select(i.m_BoosterItems, b => b.Key + " " + b.Value)));
		// Writes the pending PlayerPrefs values to storage.
		PlayerPrefs.Save();
	}

	/// <summary>Saves, then sends the tutorial flags to the server (not as a guest).</summary>
	public static void SyncPlayerInfo(bool bWait)
	{
		Save();
		// Done(null) still applies any returned counters; there is no caller to notify.
		if (Instance.m_bIsLogined && !Instance.guestLogin)
			Net.SyncPlayerInfo(Instance.TutorialFlags, Instance.Done(null));
	}

	public void SendCheck_Tutorial()
	{
		SyncPlayerInfo(false);
	}

	/// <summary>Sign-out: forgets the account.</summary>
	public void Reset()
	{
		// Only account fields are cleared; items, counters and options stay in memory.
		m_bIsLogined = false;
		m_PlayerID = -1;
		m_LoginID = m_LoginPW = m_Nickname = "";
		m_bGPGLogin = false;
		Save();
	}

	// ==================== replies
	static CustomNetwork Net { get { return ServerManager.Network; } }

	HttpNetwork.Callback Done(OnResult cb, Action<HttpNetwork.Packet> then = null)
	{
		// The order is fixed: counters first, then the request's own step, then the caller, so the
		// caller already sees the updated state. On failure neither Apply nor then runs, but cb
		// still gets false.
		return p =>
		{
			bool ok = p.ERROR == 0;
			if (ok)
			{
				// Only USERINFO replies carry user state; other packets skip Apply.
				CustomNetwork.USERINFO info = p as CustomNetwork.USERINFO;
				if (info != null) Apply(info.user);
				if (then != null) then(p);
			}
			if (cb != null) cb(p, ok);
		};
	}

	void Apply(CustomNetwork.UserState u)
	{
		// A reply without user data changes nothing.
		if (u == null) return;
		m_Level = u.level;
		m_Exp = u.exp;
		m_Money = u.money;
		m_Cash = u.cash;
		m_Stamina = u.stamina;
		m_StaminaMax = u.staminaMax;
		m_fStaminaTime = u.staminaTime;
		m_lotteryCoupon = u.lotteryCoupon;
		m_lotteryHighCoupon = u.lotteryHighCoupon;
		m_MystiqueSlot = u.mystiqueSlot;
		m_ArtifactSlot = u.artifactSlot;
		m_ArtifactInvenMax = u.artifactInvenMax;
		m_TutorialState = u.tutorial;
		m_MesssageCount = u.messageCount;
		m_friendRequestCount = u.friendRequestCount;
	}

	// Counters, items, equipment and stages of a Login/RefreshInfo reply.
	void ApplyInven(CustomNetwork.LOGIN p)
	{
		// The inventory is replaced as a whole from the reply.
		m_Items.Clear();
		foreach (var s in p.items) m_Items.Add(new ItemUserInfo(s));
		// The stance id is looked up in the list just rebuilt, so items must be filled before it.
		// An id that is not found leaves no stance equipped.
		ItemUserInfo stance = FindItem(p.stance);
		m_EquipedStance = stance == null ? null : stance.itemIndex;
		// Each equip list becomes an exact copy of the server's array.
		Fill(m_EquipedMystiques, p.mystiques);
		Fill(m_EquipedMystiquesSlot, p.mystiqueSlots);
		Fill(m_EquipedArtifacts, p.artifacts);
		Fill(m_EquipedArtifactsSlot, p.artifactSlots);
		// Stages are cleared first, so stages missing from the reply drop out.
		m_ClearedStages.Clear();
		foreach (var s in p.stages) SetStage(s);
	}

	static void Fill(List<int> list, int[] values)
	{
		list.Clear();
		list.AddRange(values);
	}

	static void Fill(List<UserSimpleInfo> list, CustomNetwork.FriendInfo[] infos)
	{
		list.Clear();
		foreach (var info in infos) list.Add(new UserSimpleInfo(info));
	}

	void SetStage(CustomNetwork.ClearStage s)
	{
		// Overwrites any earlier record for that stage.
		m_ClearedStages[s.stage] = new List<int> { s.grade, s.score, s.count };
	}

	ItemUserInfo FindItem(int id)
	{
		// Gives null when no owned item has that id.
		return m_Items.Find(i => i.id == id);
	}

	// A guest (offline) starts with the first stance and no tutorial.
	void SetGuest()
	{
		m_Nickname = "Guest";
		m_Level = 1;
		m_Stamina = m_StaminaMax = 5;
		// 4 is the top of the server's 0..4 tutorial range.
		m_TutorialState = 4;
		m_Items.Clear();
		// The guest's only item gets user id 1 and the first stance of the stance list, at level
		// 1.
		m_Items.Add(new ItemUserInfo { id = 1, itemIndex = GameInfo.m_StanceList[0] });
		m_EquipedStance = m_Items[0].itemIndex;
		m_EquipedMystiques.Clear(); m_EquipedMystiquesSlot.Clear();
		m_EquipedArtifacts.Clear(); m_EquipedArtifactsSlot.Clear();
	}

	// ==================== requests
	public void CheckVersion(OnResult cb)
	{
		// Setting false also clears m_bIsLogined when leaving guest mode, so a former guest has to
		// log in again.
		guestLogin = false; // the version check always asks the server
		Net.CheckVersion(ServerManager.version, Done(cb));
	}

	public void Join(string id, string pw, OnResult cb)
	{
		Net.Join(id, pw, Done(cb));
	}

	public void Login(string id, string pw, OnResult cb)
	{
		Net.Login(id, pw, Done(cb, p =>
		{
			// A guest gets an empty reply, so local guest defaults are set instead.
			if (guestLogin)
				SetGuest();
			else
			{
				CustomNetwork.LOGIN login = (CustomNetwork.LOGIN)p;
				// The network object keeps the user id for the requests that follow.
				m_PlayerID = Net.m_UserID = login.userID;
				m_LoginID = id;
				m_LoginPW = pw;
				m_Nickname = login.nickname ?? "";
				ApplyInven(login);
				// OR keeps flags finished on this phone even if the server has not recorded them.
				TutorialFlags |= login.tutorialFlags;
				m_LeagueGrade = login.leagueGrade;
				m_LeagueRank = login.leagueRank;
				m_Attend = login.attend;
				m_AttendCount = login.attendCount;
				m_AttendRemainDays = login.attendRemainDays;
				m_NoticeText = login.notice;
				m_bShowNotice = !string.IsNullOrEmpty(login.notice);
				// Every achievement is reset to whether its index is in the reply; this is skipped
				// while the table is not loaded.
				if (GameInfo.m_AchievementTable != null)
					foreach (var a in GameInfo.m_AchievementTable) a.bIsDone = Array.IndexOf(login.achievements, a.index) >= 0;
			}
			// Set for guests too; Save then keeps the id and password.
			m_bIsLogined = true;
			Save();
		}));
	}

	/// <summary>Reloads counters, items, equipment and stages after the server changed them (any type).</summary>
	public void RefreshInfo(UIAtlasManager.eType type)
	{
		Net.RefreshInfo(Done(null, p =>
		{
			// A guest's empty reply has no inventory to apply.
			if (guestLogin) return;
			// The raw lists are updated before CreateInven builds the Items and skills from them.
			ApplyInven((CustomNetwork.LOGIN)p);
			ItemManager.CreateInven();
		}));
	}

	public void ChangeNickname(string nickname, OnResult cb)
	{
		// The new name is kept only after the server accepts it.
		Net.ChangeNickname(nickname, Done(cb, p => m_Nickname = nickname));
	}

	public void RankingList(OnResult cb) { Net.RankingList(Done(cb)); }
	public void RequestUserDetailInfo(int userID, OnResult cb) { Net.UserDetail(userID, Done(cb)); }

	public void FriendList(OnResult cb)
	{
		Net.FriendList(Done(cb, p =>
		{
			// The accepted friends and the pending requests are replaced together.
			CustomNetwork.FRIENDLIST list = (CustomNetwork.FRIENDLIST)p;
			Fill(m_FriendInfos, list.friends);
			Fill(m_FriendRequestInfos, list.requests);
		}));
	}

	public void FriendSuggest(OnResult cb)
	{
		Net.FriendSuggest(Done(cb, p => Fill(m_FriendFindInfos, ((CustomNetwork.FRIENDLIST)p).friends)));
	}

	public void FriendRequest(int userID, OnResult cb) { Net.FriendRequest(userID, Done(cb)); }
	public void FriendRequestAdmit(int userID, OnResult cb) { Net.FriendRequestAdmit(userID, Done(cb)); }
	public void FriendDelete(int userID, OnResult cb) { Net.FriendDelete(userID, Done(cb)); }
	public void FriendGift(int userID, OnResult cb) { Net.FriendGift(userID, Done(cb)); }
	public void MessageList(OnResult cb) { Net.MessageList(Done(cb)); }
	public void MessageReceive(int messageID, OnResult cb) { Net.MessageReceive(messageID, Done(cb)); }
	public void MessageReceiveAll(OnResult cb) { Net.MessageReceiveAll(Done(cb)); }
	/// <summary>Claims a daily mission's reward; an item reward reaches the inventory by a refresh.</summary>
	public void Mission(int missionID, OnResult cb) { Net.Mission(missionID, Done(cb, p => RefreshInfo(UIAtlasManager.eType.Item))); }

	public void AchievementReward(int index, OnResult cb)
	{
		Net.AchievementReward(index, Done(cb, p =>
		{
			// Marks every table entry with that index as done.
			foreach (var a in GameInfo.m_AchievementTable) if (a.index == index) a.bIsDone = true;
		}));
	}

	/// <summary>
	/// A reward item in the reply is added by AddItem.
	/// </summary>
	public void Tutorial(int step, OnResult cb) { Net.Tutorial(step, Done(cb, AddItem)); }

	public void BuyArtifact(int grade, OnResult cb)
	{
		Net.BuyArtifact(grade, BuyID, Done(cb, p =>
		{
			CustomNetwork.GATCHA g = (CustomNetwork.GATCHA)p;
			// An itemID of 0 means no item; otherwise the item starts at level 1.
			if (g.itemID != 0) AddItem(new ItemUserInfo { id = g.itemID, itemIndex = g.itemOriginalID.ToString() });
		}));
	}

	public void BuyMysticque(string itemIndex, OnResult cb) { Net.BuyMysticque(itemIndex, Done(cb, AddItem)); }
	public void BuyStance(string itemIndex, OnResult cb) { Net.BuyStance(itemIndex, Done(cb, AddItem)); }

	void AddItem(HttpNetwork.Packet p)
	{
		// A reply with no item adds nothing.
		CustomNetwork.ServerItemInfo item = ((CustomNetwork.ITEM)p).item;
		if (item != null) AddItem(new ItemUserInfo(item));
	}

	void AddItem(ItemUserInfo info)
	{
		// Each added item rebuilds the whole inventory and the equipped skills.
		m_Items.Add(info);
		ItemManager.CreateInven();
	}

	public void BuyMysticqueSlot(OnResult cb) { Net.BuyMysticqueSlot(Done(cb)); }
	public void BuyArtifactSlot(OnResult cb) { Net.BuyArtifactSlot(Done(cb)); }
	public void BuyArtifactInven(OnResult cb) { Net.BuyArtifactInven(Done(cb)); }

	public void EquipStance(int id, OnResult cb)
	{
		Net.EquipStance(id, Done(cb, p =>
		{
			// The stance is stored by its table key, found through the owned item's id.
			m_EquipedStance = FindItem(id).itemIndex;
			ItemManager.CreateInven();
		}));
	}

	/// <summary>slot is 1-based; the item leaves its old slot and replaces the slot's item. The equipped skills are rebuilt.</summary>
	public void EquipMyticqe(int id, int slot, OnResult cb)
	{
		Net.EquipMyticqe(id, slot, Done(cb, p => Equip(m_EquipedMystiques, m_EquipedMystiquesSlot, id, slot - 1)));
	}

	public void EquipArtifact(int id, int slot, OnResult cb)
	{
		Net.EquipArtifact(id, slot, Done(cb, p => Equip(m_EquipedArtifacts, m_EquipedArtifactsSlot, id, slot - 1)));
	}

	static void Equip(List<int> ids, List<int> slots, int id, int slot)
	{
		// Example: ids [5,9] and slots [0,1]; equipping 9 into 0-based slot 0 first removes 9 (ids
		// [5], slots [0]). Then it removes 5, which held slot 0, and adds 9 to give ids [9], slots
		// [0]. The first removal keeps an item in one slot only; the second empties the target
		// slot.
		int i = ids.IndexOf(id);
		if (i >= 0) { ids.RemoveAt(i); slots.RemoveAt(i); }
		i = slots.IndexOf(slot);
		if (i >= 0) { ids.RemoveAt(i); slots.RemoveAt(i); }
		ids.Add(id);
		slots.Add(slot);
		ItemManager.CreateInven();
	}

	public void UpgradeStance(int id, OnResult cb) { Upgrade(id, 1, cb); }
	public void UpgradeMyticqe(int id, int priceType, OnResult cb) { Upgrade(id, priceType, cb); }
	public void UpgradeArtifact(int id, int priceType, OnResult cb) { Upgrade(id, priceType, cb); }

	// priceType 1 = money, 2 = cash; on success the owned item goes up one level.
	void Upgrade(int id, int priceType, OnResult cb)
	{
		Net.UpgradeItem(id, priceType, Done(cb, p =>
		{
			// Only upgrade 1 raises the Item's level; any other value leaves it unchanged.
			if (((CustomNetwork.UPGRADEITEM)p).upgrade == 1) ItemManager.GetItem(id).LevelUp();
		}));
	}

	public void SellArtifact(int id, OnResult cb)
	{
		Net.SellArtifact(id, Done(cb, p =>
		{
			// Removes the artifact from both the raw list and ItemManager's dictionary, without
			// rebuilding the inventory.
			m_Items.Remove(FindItem(id));
			ItemManager.m_Artifacts.Remove(id);
		}));
	}

	public void BuyShopItem(int shopItemID, OnResult cb) { Net.BuyShopItem(shopItemID, Done(cb)); }

	public void EnterGame(OnResult cb)
	{
		// Sends the mode, the wave and the friend's id, or 0 when playing without a friend.
		Net.EnterGame(GameMode.IsSuvival, Config.Instance.wave, m_PlayFriend == null ? 0 : m_PlayFriend.m_iUserID, Done(cb));
	}

	public void ContinueGame(OnResult cb) { Net.ContinueGame(Done(cb)); }

	/// <summary>Applies the money and exp factors to the rewards once, then reports the game.</summary>
	public void GameResult(OnResult cb)
	{
		RewardManager r = RewardManager.Instance;
		// Must run before the totals are read, because the report sends the adjusted values.
		r.Execute();
		Net.GameResult(GameMode.IsSuvival, Config.Instance.wave, GameManager.Instance.GameWin, r.RewardScore, r.RewardMoney, r.RewardExp,
			GameManager.Instance.TotalKillCount, r.GetStageReward, Done(cb, p =>
		{
			CustomNetwork.GAMERESULT result = (CustomNetwork.GAMERESULT)p;
			// Replaces the stored record of the played stage.
			if (result.stage != null) SetStage(result.stage);
			if (guestLogin)
			{
				// A guest's empty reply carries no new counters, so money and exp are added here.
				AddMoney(r.RewardMoney);
				AddExp(r.RewardExp);
			}
		}));
	}

	// ==================== local
	public bool IsDataLoaded()
	{
		return Config.IsLoaded && GameInfo.IsLoaded;
	}

	/// <summary>Called every frame: one stamina point every Config.staminaPerSec seconds below the maximum.</summary>
	public void UpdateStamina()
	{
		if (!m_bIsLogined || Config.Instance == null) return;
		if (m_Stamina < m_StaminaMax)
		{
			// Unscaled time keeps slow motion and time-scale pauses from changing the refill rate.
			m_fStaminaTime -= Time.unscaledDeltaTime;
			if (m_fStaminaTime <= 0f)
			{
				m_Stamina++;
				// Adding the period keeps the overshoot: with 300 s per point, a timer at -0.02
				// becomes 299.98. At most one point is added per frame.
				m_fStaminaTime += Config.Instance.staminaPerSec;
			}
		}
		else
			m_fStaminaTime = Config.Instance.staminaPerSec;
		if (UIMainLobbyBG.Instance != null)
			UIMainLobbyBG.Instance.UpdateStaminaLabel(Util.StaminaLabelToString(m_Stamina < m_StaminaMax ? Mathf.CeilToInt(m_fStaminaTime) : 0));
	}

	public void CalculateCharacterStat()
	{
		m_Stat = SkillManager.Instance.CalculatePassiveStat();
	}

	public void Check_Tutorial(eTutorialStep step)
	{
		// Saved on the phone only; the server gets it at the next SyncPlayerInfo.
		SetTutorial(step, true);
		Save();
	}

	public List<int> GetClaerStageInfo(int stage)
	{
		List<int> info;
		// A stage never cleared gives a new empty list, which is not stored.
		return m_ClearedStages.TryGetValue(stage, out info) ? info : new List<int>();
	}

	public bool CanEnter(int stage)
	{
		// Stage 1 is always open; stage 3 opens once stage 2 has a record.
		return stage == 1 || m_ClearedStages.ContainsKey(stage - 1);
	}

	public bool IsBoughtStance(string itemIndex)
	{
		return m_Items.Exists(i => i.itemIndex == itemIndex);
	}

	public bool IsHaveItem(Item item)
	{
		// An unowned item has id 0, so it never counts as owned.
		return item.m_UserInfo.id != 0 && m_Items.Exists(i => i.id == item.m_UserInfo.id);
	}

	public bool IsEquipedItem(Item item)
	{
		switch (item.m_ItemType)
		{
			// Stances are matched by table key, the other types by user item id.
			case eItemType.Stance: return item.m_UserInfo.itemIndex == m_EquipedStance;
			case eItemType.Mystique: return m_EquipedMystiques.Contains(item.m_UserInfo.id);
			default: return m_EquipedArtifacts.Contains(item.m_UserInfo.id);
		}
	}

	/// <summary>An unowned item (id 0, level 1) to show stats and prices.</summary>
	public ItemUserInfo NewItem(string itemIndex)
	{
		return new ItemUserInfo { itemIndex = itemIndex };
	}

	// In-game totals are held masked with this run's play code; the two methods undo each other.
	public string SerializeWithPlayCode(string s) { return Mask(s); }
	public string DeserializeWithPlayCode(string s) { return Mask(s); }

	string Mask(string s)
	{
		// Each character is XORed with the play code, and XOR with the same key twice gives back
		// the original. For example, 'A' (65) with code 3 gives 66 and then 65 again. The masked
		// text may hold any UTF-16 code unit.
		char[] c = s.ToCharArray();
		for (int i = 0; i < c.Length; i++) c[i] = (char)(c[i] ^ m_PlayCode);
		return new string(c);
	}

	public void SetBGSound(bool on)
	{
		isBGSoundOn = on;
		// On restores the manager's initial volume; off sets it to 0.
		if (BGMManager.Instance != null) BGMManager.Instance.m_BGMAudioSource.volume = on ? BGMManager.Instance.m_fBGMInitVol : 0f;
		Save();
	}

	public void SetEffectSoundOn(bool on)
	{
		isEffectSoundOn = on;
		if (SoundManager.Instance != null) SoundManager.Instance.GetComponent<AudioSource>().volume = on ? SoundManager.Instance.m_fEffMInitVol : 0f;
		Save();
	}

	/// <summary>
	/// These change only the local counters; the next USERINFO reply overwrites them with the
	/// server's values.
	/// </summary>
	public void AddMoney(int money) { m_Money += money; }
	public void PayMoney(int money) { m_Money -= money; }
	public void PayCash(int cash) { m_Cash -= cash; }
	public void AddStamina(int stamina) { m_Stamina += stamina; }
	public void AddPreasentPoint(float point) { m_PresentPoint += point; }

	public void AddBoosterItem(int booster, int amount)
	{
		int count;
		// A missing booster leaves count at 0, so the first add starts from zero.
		m_BoosterItems.TryGetValue(booster, out count);
		m_BoosterItems[booster] = count + amount;
		Save();
	}

	/// <summary>Level n needs GameInfo.GetLevelInfo(n).nextExp, as the lobby gauge shows it.</summary>
	public void AddExp(int exp)
	{
		m_Exp += exp;
		// Example: at level 1 needing 100, with exp 90, adding 150 gives 240; it drops to 140 and
		// the level becomes 2. The loop continues while the exp covers the next level's need.
		// Levels stop at the table's last index, and exp above that stays in m_Exp.
		while (m_Level < GameInfo.m_LevelTable.Length - 1 && m_Exp >= GameInfo.GetLevelInfo(m_Level).nextExp)
		{
			m_Exp -= GameInfo.GetLevelInfo(m_Level).nextExp;
			m_Level++;
		}
	}
}
