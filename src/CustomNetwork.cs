/*
 * Wraps each server call in a method that creates an empty reply packet of the matching type and
 * passes it, the callback, the request name and alternating key/value arguments to SendWithParams
 * from HttpNetwork. Reply types are nested here, and most of them derive from USERINFO, so they
 * carry the player's counters next to their own fields. Req puts m_UserID in front of the caller's
 * arguments. m_UserID is read at the moment of each call, so it must already hold the player's id
 * before any method that goes through Req is used.
 */
using System;

/// <summary>
/// The game server's requests and reply packets. Each request posts its name (e.g. "Login") under
/// the base URL with the listed keys; the server answers with the named packet as JSON, ERROR 0 on
/// success. Every call after Login also sends "userID".
/// </summary>
public class CustomNetwork : HttpNetwork
{
	/// <summary>
	/// The members take the default values 0 through 10 in the order declared, so inserting or
	/// reordering members changes the integer each name stands for.
	/// </summary>
	public enum REWARD_TYPE { MONEY, CASH, STAMINA, MYSTIQUE, STANCE, ARTIFACT, PRESENTPOINT, EXP, INSTANTITEM, HIGHTICKET, TICKET }

	// ==================== packets
	/// <summary>The player's counters after a request; null when the server sends none (offline).</summary>
	public class UserState
	{
		public int level, exp, money, cash, stamina, staminaMax;
		public int staminaTime; // seconds until the next stamina point
		public int lotteryCoupon, lotteryHighCoupon;
		public int mystiqueSlot, artifactSlot, artifactInvenMax;
		public int tutorial; // server tutorial state 0..4
		public int messageCount, friendRequestCount;
	}

	/// <summary>
	/// Every reply type below that derives from this one, directly or through ITEM, gets the user
	/// field, so one handler can refresh the counters from any of those replies.
	/// </summary>
	public class USERINFO : Packet { public UserState user; }

	public class ServerItemInfo
	{
		public int itemID;             // user item id
		public string itemOriginalID;  // item table index
		public int level;
	}

	public class ClearStage { public int stage, grade, score, count; } // stage is 1-based

	/// <summary>
	/// The array fields start as empty arrays rather than null, so a new instance can be looped
	/// over before a reply fills it.
	/// </summary>
	public class LOGIN : USERINFO
	{
		public int userID;
		public string nickname = "";
		public ServerItemInfo[] items = new ServerItemInfo[0];
		public int stance; // user item id of the equipped stance
		public int[] mystiques = new int[0], mystiqueSlots = new int[0], artifacts = new int[0], artifactSlots = new int[0];
		public ClearStage[] stages = new ClearStage[0];
		public int[] achievements = new int[0]; // indexes of claimed achievements
		public int tutorialFlags; // bit i = PlayerInfo.eTutorialStep i seen
		public int leagueGrade, leagueRank;
		public bool attend;
		public int attendCount, attendRemainDays;
		public string notice;
	}

	/// <summary>
	/// The name is used as it stands; CheckVersion creates this type as its reply packet.
	/// </summary>
	public class CHECKVESION : Packet
	{
		public int version;
		public string packageURL;
		public long maintenanceTime;
	}

	public class RankInfo
	{
		public int rank, userID, level, score;
		public string nickname;
		/// <summary>
		/// The same item shape as the login items (user item id, table index, level), here
		/// describing the ranked player's equipped character.
		/// </summary>
		public ServerItemInfo character;
		public ServerItemInfo[] skills, treasures;
	}

	public class FriendInfo : RankInfo
	{
		/// <summary>
		/// Long values, so a -1 default can mark "never" apart from any real elapsed time.
		/// </summary>
		public long presentTime = -1, playTime = -1; // seconds since the last gift / play together, -1 = never
		public string accessTime;
	}

	public class LeagueInfo { public int grade, rank; }

	/// <summary>
	/// Only league starts as an object; my and lastLeague start null and stay null unless a reply
	/// sets them, so check them before reading their fields.
	/// </summary>
	public class RANKLIST : USERINFO
	{
		public RankInfo[] ranking = new RankInfo[0];
		public RankInfo my;
		public LeagueInfo league = new LeagueInfo();
		public LeagueInfo lastLeague;
		public long nextLeagueTime;
	}

	public class FRIENDLIST : USERINFO
	{
		public FriendInfo[] friends = new FriendInfo[0];
		public FriendInfo[] requests = new FriendInfo[0];
	}

	public class UserDetailInfo
	{
		public string nickname;
		public int level, leagueGrade;
		public ServerItemInfo character;
		public ServerItemInfo[] skills, treasures;
	}

	public class USERDETAIL : Packet { public UserDetailInfo detail; }

	public class MessageInfo
	{
		public int messageID, giftType, itemID, amount;
		public string nickname, text;
		public long receiveLimitTime;
	}

	public class MESSAGELIST : USERINFO { public MessageInfo[] messages = new MessageInfo[0]; }

	/// <summary>
	/// Derives from ITEM, which derives from USERINFO, so a tutorial reply carries the step, an
	/// item and the user counters.
	/// </summary>
	public class TUTORIAL : ITEM { public int tutorial; } // item: what the step gave, if any

	public class GATCHA : USERINFO
	{
		public int buyID;
		public int itemID;         // new user item id
		public int itemOriginalID; // item table index
	}

	public class ITEM : USERINFO { public ServerItemInfo item; }

	/// <summary>
	/// A value other than 1 means the upgrade did not succeed, even when the request itself went
	/// through.
	/// </summary>
	public class UPGRADEITEM : USERINFO { public int upgrade; } // 1 = success

	public class GameResultGradeReward { public int type, itemID, amount; }

	public class GAMERESULT : USERINFO
	{
		public GameResultGradeReward reward = new GameResultGradeReward();
		public GameResultGradeReward[] gradeReward = new GameResultGradeReward[0];
		public ClearStage stage;
	}

	// ==================== requests
	public int m_UserID;

	/// <summary>
	/// Builds one flat array of size args.Length + 2. For example, ChangeNickname("x") gives args
	/// {"nickname","x"} and sends {"userID", m_UserID, "nickname", "x"}. The caller's pairs are
	/// copied from index 2 on, so their order is kept.
	/// </summary>
	void Req(string addr, Callback cb, Packet p, params object[] args)
	{
		object[] all = new object[args.Length + 2];
		all[0] = "userID";
		all[1] = m_UserID;
		args.CopyTo(all, 2);
		SendWithParams(addr, cb, p, all);
	}

	/// <summary>
	/// CheckVersion, Join and Login call SendWithParams directly instead of Req, so they send no
	/// user id and can run before m_UserID is known.
	/// </summary>
	public void CheckVersion(int version, Callback cb) { SendWithParams("CheckVersion", cb, new CHECKVESION(), "version", version); }
	public void Join(string id, string pw, Callback cb) { SendWithParams("Join", cb, new Packet(), "id", id, "pw", pw); }
	public void Login(string id, string pw, Callback cb) { SendWithParams("Login", cb, new LOGIN(), "id", id, "pw", pw); }
	/// <summary>
	/// Reuses the LOGIN packet type, so the reply fills the same fields a login does: items, slots,
	/// stages, league and tutorial flags.
	/// </summary>
	public void RefreshInfo(Callback cb) { Req("RefreshInfo", cb, new LOGIN()); }
	/// <summary>
	/// tutorialFlags uses the same bit layout as LOGIN.tutorialFlags, where bit i marks tutorial
	/// step i.
	/// </summary>
	public void SyncPlayerInfo(int tutorialFlags, Callback cb) { Req("SyncPlayerInfo", cb, new USERINFO(), "tutorialFlags", tutorialFlags); }
	public void ChangeNickname(string nickname, Callback cb) { Req("ChangeNickname", cb, new USERINFO(), "nickname", nickname); }
	public void RankingList(Callback cb) { Req("RankingList", cb, new RANKLIST()); }
	public void UserDetail(int targetID, Callback cb) { Req("UserDetail", cb, new USERDETAIL(), "targetID", targetID); }
	public void FriendList(Callback cb) { Req("FriendList", cb, new FRIENDLIST()); }
	/// <summary>Suggested users come in FRIENDLIST.friends.</summary>
	public void FriendSuggest(Callback cb) { Req("FriendSuggest", cb, new FRIENDLIST()); }
	public void FriendRequest(int friendID, Callback cb) { Req("FriendRequest", cb, new USERINFO(), "friendID", friendID); }
	public void FriendRequestAdmit(int friendID, Callback cb) { Req("FriendRequestAdmit", cb, new USERINFO(), "friendID", friendID); }
	public void FriendDelete(int friendID, Callback cb) { Req("FriendDelete", cb, new USERINFO(), "friendID", friendID); }
	public void FriendGift(int friendID, Callback cb) { Req("FriendGift", cb, new USERINFO(), "friendID", friendID); }
	public void MessageList(Callback cb) { Req("MessageList", cb, new MESSAGELIST()); }
	public void MessageReceive(int messageID, Callback cb) { Req("MessageReceive", cb, new USERINFO(), "messageID", messageID); }
	public void MessageReceiveAll(Callback cb) { Req("MessageReceiveAll", cb, new USERINFO()); }
	public void Mission(int missionID, Callback cb) { Req("Mission", cb, new USERINFO(), "missionID", missionID); }
	public void AchievementReward(int index, Callback cb) { Req("AchievementReward", cb, new USERINFO(), "index", index); }
	public void Tutorial(int tutorial, Callback cb) { Req("Tutorial", cb, new TUTORIAL(), "tutorial", tutorial); }
	/// <summary>grade 1 = normal (coupon or money), 2 = rare (high coupon or cash); buyID of the previous draw, 0 = none.</summary>
	public void BuyArtifact(int grade, int buyID, Callback cb) { Req("BuyArtifact", cb, new GATCHA(), "grade", grade, "buyID", buyID); }
	public void BuyMysticque(string itemIndex, Callback cb) { Req("BuyMysticque", cb, new ITEM(), "itemIndex", itemIndex); }
	public void BuyStance(string itemIndex, Callback cb) { Req("BuyStance", cb, new ITEM(), "itemIndex", itemIndex); }
	public void BuyMysticqueSlot(Callback cb) { Req("BuyMysticqueSlot", cb, new USERINFO()); }
	public void BuyArtifactSlot(Callback cb) { Req("BuyArtifactSlot", cb, new USERINFO()); }
	/// <summary>One more artifact inventory place (UserState.artifactInvenMax).</summary>
	public void BuyArtifactInven(Callback cb) { Req("BuyArtifactInven", cb, new USERINFO()); }
	/// <summary>
	/// itemID here and in the calls that follow is the user item id (ServerItemInfo.itemID), not
	/// the table index.
	/// </summary>
	public void EquipStance(int itemID, Callback cb) { Req("EquipStance", cb, new USERINFO(), "itemID", itemID); }
	/// <summary>slot is 1-based.</summary>
	public void EquipMyticqe(int itemID, int slot, Callback cb) { Req("EquipMyticqe", cb, new USERINFO(), "itemID", itemID, "slot", slot); }
	public void EquipArtifact(int itemID, int slot, Callback cb) { Req("EquipArtifact", cb, new USERINFO(), "itemID", itemID, "slot", slot); }
	/// <summary>priceType 1 = money, 2 = cash.</summary>
	public void UpgradeItem(int itemID, int priceType, Callback cb) { Req("UpgradeItem", cb, new UPGRADEITEM(), "itemID", itemID, "priceType", priceType); }
	public void SellArtifact(int itemID, Callback cb) { Req("SellArtifact", cb, new USERINFO(), "itemID", itemID); }
	public void BuyShopItem(int itemID, Callback cb) { Req("BuyShopItem", cb, new USERINFO(), "itemID", itemID); }
	/// <summary>stage is 0-based (the wave); friendID 0 = none.</summary>
	public void EnterGame(bool survival, int stage, int friendID, Callback cb) { Req("EnterGame", cb, new USERINFO(), "survival", survival, "stage", stage, "friendID", friendID); }
	public void ContinueGame(Callback cb) { Req("ContinueGame", cb, new USERINFO()); }
	/// <summary>grade = stars won (0-3).</summary>
	public void GameResult(bool survival, int stage, bool win, int score, int money, int exp, int killCount, int grade, Callback cb)
	{
		// All values are sent as separate key/value pairs after userID, in the order listed.
		Req("GameResult", cb, new GAMERESULT(), "survival", survival, "stage", stage, "win", win, "score", score,
			"money", money, "exp", exp, "killCount", killCount, "grade", grade);
	}
}
