// Stands in for the game server: the players it keeps in memory (a few seeded ones so that friends and ranking have
// rows), and the parts of the answers built from a player.
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class GameServer
{
	public class Account
	{
		public int id;
		public string login, pw, nickname = "";
		public int level = 1, exp, money, cash, stamina = 5, staminaMax = 5, lotteryCoupon, lotteryHighCoupon;
		public int mystiqueSlot = 1, artifactSlot = 1, artifactInvenMax = 20;
		public int tutorial, tutorialFlags, leagueGrade = s_RankRewards.Length, score, stance, lastBuyID, attendCount;
		public DateTime staminaStamp = DateTime.Now, lastAttend, lastAccess = DateTime.Now;
		public List<CustomNetwork.ServerItemInfo> items = new List<CustomNetwork.ServerItemInfo>();
		public List<int> mystiques = new List<int>(), mystiqueSlots = new List<int>(), artifacts = new List<int>(), artifactSlots = new List<int>();
		public Dictionary<int, CustomNetwork.ClearStage> stages = new Dictionary<int, CustomNetwork.ClearStage>(); // 1-based stage
		public HashSet<int> achievements = new HashSet<int>(), friends = new HashSet<int>(), requests = new HashSet<int>(); // requests: incoming
		public HashSet<string> missions = new HashSet<string>(); // "yyyyMMdd/index" claimed
		public Dictionary<int, DateTime> gifts = new Dictionary<int, DateTime>(), plays = new Dictionary<int, DateTime>();
		public List<CustomNetwork.MessageInfo> mail = new List<CustomNetwork.MessageInfo>(); // receiveLimitTime: expiry (Unix seconds)
		public CustomNetwork.LeagueInfo lastLeague; // the league that ended, until the next ranking list shows it
	}

	static readonly Dictionary<int, Account> s_Accounts = new Dictionary<int, Account>();
	static int s_NextUser, s_NextItem, s_NextMail, s_NextBuy;

	/// <summary>The player with this login id, or null.</summary>
	public static Account FindAccount(string login)
	{
		lock (s_Lock) return s_Accounts.Values.FirstOrDefault(a => a.login != null && a.login == login);
	}

	// Four other players (no login) with stances, one mystique, one artifact and scores.
	static void Seed()
	{
		s_Accounts.Clear();
		s_NextUser = s_NextItem = s_NextMail = s_NextBuy = 0;
		LeagueEnd = NextMonday();
		string[] names = { "Bruce", "Jackie", "Donnie", "Jet" };
		string[] artifacts = s_Items.Where(i => i.itemType == "Artifact").Select(i => i.index).ToArray();
		string[] mystiques = s_Items.Where(i => i.itemType == "Mystique").Select(i => i.index).ToArray();
		string[] stances = s_Items.Where(i => i.itemType == "Stance").Select(i => i.index).ToArray();
		for (int i = 0; i < names.Length; i++)
		{
			var a = NewAccount(null, null, names[i], stances[i % stances.Length]);
			a.level = 8 - 2 * i;
			a.score = 12000 - 3000 * i;
			a.mystiques.Add(AddItem(a, mystiques[i % mystiques.Length]).itemID);
			a.mystiqueSlots.Add(0);
			a.artifacts.Add(AddItem(a, artifacts[i % artifacts.Length]).itemID);
			a.artifactSlots.Add(0);
		}
	}

	static Account NewAccount(string login, string pw, string nickname, string stance)
	{
		var a = new Account { id = ++s_NextUser, login = login, pw = pw, nickname = nickname };
		a.stance = AddItem(a, stance).itemID;
		s_Accounts[a.id] = a;
		return a;
	}

	static CustomNetwork.ServerItemInfo AddItem(Account a, string index)
	{
		var it = new CustomNetwork.ServerItemInfo { itemID = ++s_NextItem, itemOriginalID = index, level = 1 };
		a.items.Add(it);
		return it;
	}

	static CustomNetwork.ServerItemInfo OwnedItem(Account a, int id, string type)
	{
		var it = a.items.Find(i => i.itemID == id);
		if (it == null || Info(it.itemOriginalID).itemType != type) throw new Err(NoItem);
		return it;
	}

	static void SendMail(Account to, CustomNetwork.REWARD_TYPE type, int itemID, int amount, string from, string text)
	{
		to.mail.Add(new CustomNetwork.MessageInfo
		{
			messageID = ++s_NextMail, giftType = (int)type, itemID = itemID, amount = amount, nickname = from, text = text,
			receiveLimitTime = DateTimeOffset.UtcNow.AddDays(7).ToUnixTimeSeconds()
		});
	}

	// One stamina point every Config.staminaPerSec seconds below the maximum.
	static void Regen(Account a)
	{
		int per = Math.Max(1, s_Config.staminaPerSec);
		int n = (int)((DateTime.Now - a.staminaStamp).TotalSeconds / per);
		if (a.stamina >= a.staminaMax) a.staminaStamp = DateTime.Now;
		else if (n > 0)
		{
			a.stamina = Math.Min(a.staminaMax, a.stamina + n);
			a.staminaStamp = a.staminaStamp.AddSeconds(n * per);
		}
	}

	static T Reply<T>(Account a) where T : CustomNetwork.USERINFO, new()
	{
		Regen(a);
		return new T
		{
			user = new CustomNetwork.UserState
			{
				level = a.level, exp = a.exp, money = a.money, cash = a.cash, stamina = a.stamina, staminaMax = a.staminaMax,
				staminaTime = a.stamina >= a.staminaMax ? 0 : s_Config.staminaPerSec - (int)(DateTime.Now - a.staminaStamp).TotalSeconds,
				lotteryCoupon = a.lotteryCoupon, lotteryHighCoupon = a.lotteryHighCoupon,
				mystiqueSlot = a.mystiqueSlot, artifactSlot = a.artifactSlot, artifactInvenMax = a.artifactInvenMax,
				tutorial = a.tutorial, messageCount = a.mail.Count, friendRequestCount = a.requests.Count
			}
		};
	}

	static CustomNetwork.LOGIN LoginReply(Account a)
	{
		var p = Reply<CustomNetwork.LOGIN>(a);
		p.userID = a.id;
		p.nickname = a.nickname;
		p.items = a.items.ToArray();
		p.stance = a.stance;
		p.mystiques = a.mystiques.ToArray();
		p.mystiqueSlots = a.mystiqueSlots.ToArray();
		p.artifacts = a.artifacts.ToArray();
		p.artifactSlots = a.artifactSlots.ToArray();
		p.stages = a.stages.Values.ToArray();
		p.achievements = a.achievements.ToArray();
		p.tutorialFlags = a.tutorialFlags;
		p.leagueGrade = a.leagueGrade;
		p.leagueRank = Ranking(a).First(r => r.userID == a.id).rank;
		return p;
	}

	static T Rank<T>(Account a) where T : CustomNetwork.RankInfo, new()
	{
		return new T
		{
			userID = a.id, level = a.level, score = a.score, nickname = a.nickname,
			character = a.items.Find(i => i.itemID == a.stance),
			skills = a.items.Where(i => a.mystiques.Contains(i.itemID)).ToArray(),
			treasures = a.items.Where(i => a.artifacts.Contains(i.itemID)).ToArray()
		};
	}

	// The player's league, best score first.
	static CustomNetwork.RankInfo[] Ranking(Account a)
	{
		var list = s_Accounts.Values.Where(x => x.leagueGrade == a.leagueGrade).OrderByDescending(x => x.score).ThenBy(x => x.id)
			.Select(Rank<CustomNetwork.RankInfo>).ToArray();
		for (int i = 0; i < list.Length; i++) list[i].rank = i + 1;
		return list;
	}

	static CustomNetwork.FriendInfo Friend(Account me, int id)
	{
		var f = Rank<CustomNetwork.FriendInfo>(s_Accounts[id]);
		if (me.gifts.TryGetValue(id, out var g)) f.presentTime = (long)(DateTime.Now - g).TotalSeconds;
		if (me.plays.TryGetValue(id, out var p)) f.playTime = (long)(DateTime.Now - p).TotalSeconds;
		f.accessTime = s_Accounts[id].lastAccess.ToString("yyyy-MM-dd HH:mm");
		return f;
	}
}
