// Stands in for the game server: one answer for each request of CustomNetwork, computed from the request, the
// players kept in memory and the data tables. ERROR 0 is success; the other codes are GameInfo.eError numbers and
// the ones below (the number is also the error text's locale key).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public static partial class GameServer
{
	const int Maintenance = -10000, BadRequest = 100, NoAccount = 102, WrongPassword = 103, NoMoney = 104, NoCash = 105, NoStamina = 106, NoItem = 107,
		InvenFull = 108, Locked = 109, FriendMax = 110, NoUser = 111, AlreadyDone = 112, NicknameTaken = 113;
	const int MaxFriends = 20;

	class Err : Exception { public readonly int Code; public Err(int code) { Code = code; } }

	/// <summary>Settings a test may change: the version CheckVersion offers, seconds of maintenance left (above 0,
	/// CheckVersion answers Maintenance) and the notice a log-in shows (null: none).</summary>
	public static int Version = ServerManager.version;
	public static long MaintenanceTime;
	public static string Notice;

	static int I(JsonData q, string k) { return !q.ContainsKey(k) || q[k] == null ? 0 : q[k].IsBoolean ? ((bool)q[k] ? 1 : 0) : (int)q[k]; }
	static string S(JsonData q, string k) { return !q.ContainsKey(k) || q[k] == null ? "" : q[k].ToString(); }
	static bool B(JsonData q, string k) { return I(q, k) != 0; }

	static HttpNetwork.Packet Handle(string name, JsonData q)
	{
		try
		{
			switch (name)
			{
				case "CheckVersion":
					return new CustomNetwork.CHECKVESION { ERROR = MaintenanceTime > 0 ? Maintenance : 0, version = Version,
						packageURL = ServerManager.m_Domain + "download", maintenanceTime = MaintenanceTime };
				case "Join": return Join(S(q, "id"), S(q, "pw"));
				case "Login": return Login(S(q, "id"), S(q, "pw"));
			}
			if (!s_Accounts.TryGetValue(I(q, "userID"), out var a) || a.login == null) throw new Err(NoUser);
			a.lastAccess = DateTime.Now;
			if (DateTime.Now >= LeagueEnd) EndLeague();
			switch (name)
			{
				case "RefreshInfo": return LoginReply(a);
				case "SyncPlayerInfo": a.tutorialFlags |= I(q, "tutorialFlags"); break;
				case "ChangeNickname": ChangeNickname(a, S(q, "nickname")); break;
				case "RankingList": return RankingList(a);
				case "UserDetail": return UserDetail(I(q, "targetID"));
				case "FriendList": return FriendList(a);
				case "FriendSuggest": return FriendSuggest(a);
				case "FriendRequest": FriendRequest(a, I(q, "friendID")); break;
				case "FriendRequestAdmit": FriendRequestAdmit(a, I(q, "friendID")); break;
				case "FriendDelete": FriendDelete(a, I(q, "friendID")); break;
				case "FriendGift": FriendGift(a, I(q, "friendID")); break;
				case "MessageList": return MessageList(a);
				case "MessageReceive": Receive(a, I(q, "messageID")); break;
				case "MessageReceiveAll": foreach (var m in a.mail.ToArray()) Receive(a, m.messageID); break;
				case "Mission": Mission(a, I(q, "missionID")); break;
				case "AchievementReward": AchievementReward(a, I(q, "index")); break;
				case "Tutorial": return Tutorial(a, I(q, "tutorial"));
				case "BuyArtifact": return BuyArtifact(a, I(q, "grade"), I(q, "buyID"));
				case "BuyMysticque": return BuyMystique(a, S(q, "itemIndex"));
				case "BuyStance": return BuyStance(a, S(q, "itemIndex"));
				case "BuyMysticqueSlot": BuySlot(a, true); break;
				case "BuyArtifactSlot": BuySlot(a, false); break;
				case "BuyArtifactInven": a.artifactInvenMax++; break; // one more place; the tables hold no price for it
				case "EquipStance": a.stance = OwnedItem(a, I(q, "itemID"), "Stance").itemID; break;
				case "EquipMyticqe": Equip(a, "Mystique", I(q, "itemID"), I(q, "slot")); break;
				case "EquipArtifact": Equip(a, "Artifact", I(q, "itemID"), I(q, "slot")); break;
				case "UpgradeItem": return UpgradeItem(a, I(q, "itemID"), I(q, "priceType"));
				case "SellArtifact": SellArtifact(a, I(q, "itemID")); break;
				case "BuyShopItem": BuyShopItem(a, I(q, "itemID")); break;
				case "EnterGame": EnterGame(a, B(q, "survival"), I(q, "stage"), I(q, "friendID")); break;
				case "ContinueGame": Pay(a, "Cash", s_Config.continuePrice); break;
				case "GameResult":
					return GameResult(a, B(q, "survival"), I(q, "stage"), B(q, "win"), I(q, "score"), I(q, "money"), I(q, "exp"));
				default: throw new Err(BadRequest);
			}
			return Reply<CustomNetwork.USERINFO>(a);
		}
		catch (Err e)
		{
			return new HttpNetwork.Packet { ERROR = e.Code };
		}
	}

	// ==================== account
	static HttpNetwork.Packet Join(string id, string pw)
	{
		if (id == "") throw new Err(BadRequest);
		if (FindAccount(id) != null) throw new Err((int)GameInfo.eError.DuplicateAccount);
		var a = NewAccount(id, pw, "", s_Items.First(i => i.itemType == "Stance").index);
		a.money = 1000;
		a.cash = 10;
		if (s_Config.startArtifact != 0) AddItem(a, s_Config.startArtifact.ToString());   // the artifact a new player starts with
		// A friend, a friend request and two gifts, so that the social screens have rows from the start.
		a.friends.Add(1);
		s_Accounts[1].friends.Add(a.id);
		a.requests.Add(2);
		SendMail(a, CustomNetwork.REWARD_TYPE.CASH, 0, 10, null, "Mail_Welcome");
		SendMail(a, CustomNetwork.REWARD_TYPE.STAMINA, 0, 1, s_Accounts[1].nickname, "Mail_FriendGift");
		return new HttpNetwork.Packet();
	}

	static HttpNetwork.Packet Login(string id, string pw)
	{
		var a = FindAccount(id) ?? throw new Err(NoAccount);
		if (a.pw != pw) throw new Err(WrongPassword);
		a.lastAccess = DateTime.Now;
		// The first login of a day stamps the next attendance row (index 1..n) and gives its reward.
		bool attend = a.lastAttend != DateTime.Today && s_Attend.Length > 0;
		if (attend)
		{
			a.lastAttend = DateTime.Today;
			a.attendCount = a.attendCount % s_Attend.Length + 1;
			var row = s_Attend.FirstOrDefault(r => r.index == a.attendCount);
			if (row != null) Give(a, row.type, row.value);
		}
		var p = LoginReply(a);
		p.attend = attend;
		p.attendCount = a.attendCount;
		p.attendRemainDays = s_Attend.Length - a.attendCount;
		p.notice = Notice;
		return p;
	}

	static void ChangeNickname(Account a, string nickname)
	{
		if (nickname.Trim() == "") throw new Err(BadRequest);
		if (s_Accounts.Values.Any(x => x != a && x.nickname == nickname)) throw new Err(NicknameTaken);
		a.nickname = nickname;
	}

	// ==================== ranking and friends
	static HttpNetwork.Packet RankingList(Account a)
	{
		var p = Reply<CustomNetwork.RANKLIST>(a);
		p.ranking = Ranking(a);
		p.my = p.ranking.First(r => r.userID == a.id);
		p.league = new CustomNetwork.LeagueInfo { grade = a.leagueGrade, rank = p.my.rank };
		p.lastLeague = a.lastLeague;
		a.lastLeague = null;
		p.nextLeagueTime = (long)(LeagueEnd - DateTime.Now).TotalSeconds;
		return p;
	}

	static HttpNetwork.Packet UserDetail(int id)
	{
		if (!s_Accounts.TryGetValue(id, out var t)) throw new Err(NoUser);
		var r = Rank<CustomNetwork.RankInfo>(t);
		return new CustomNetwork.USERDETAIL
		{
			detail = new CustomNetwork.UserDetailInfo
			{
				nickname = t.nickname, level = t.level, leagueGrade = t.leagueGrade, character = r.character, skills = r.skills, treasures = r.treasures
			}
		};
	}

	static HttpNetwork.Packet FriendList(Account a)
	{
		var p = Reply<CustomNetwork.FRIENDLIST>(a);
		p.friends = a.friends.Select(id => Friend(a, id)).ToArray();
		p.requests = a.requests.Select(id => Friend(a, id)).ToArray();
		return p;
	}

	// Players who are not friends and have no request pending either way.
	static HttpNetwork.Packet FriendSuggest(Account a)
	{
		var p = Reply<CustomNetwork.FRIENDLIST>(a);
		p.friends = s_Accounts.Values.Where(x => x != a && !a.friends.Contains(x.id) && !a.requests.Contains(x.id) && !x.requests.Contains(a.id))
			.Take(10).Select(x => Friend(a, x.id)).ToArray();
		return p;
	}

	static Account Other(int id)
	{
		return s_Accounts.TryGetValue(id, out var t) ? t : throw new Err(NoUser);
	}

	static void FriendRequest(Account a, int id)
	{
		var t = Other(id);
		if (t == a || a.friends.Contains(id) || t.requests.Contains(a.id)) throw new Err(AlreadyDone);
		if (a.friends.Count + s_Accounts.Values.Count(x => x.requests.Contains(a.id)) >= MaxFriends) throw new Err(FriendMax);
		t.requests.Add(a.id);
	}

	static void FriendRequestAdmit(Account a, int id)
	{
		var t = Other(id);
		if (!a.requests.Contains(id)) throw new Err(NoUser);
		if (a.friends.Count >= MaxFriends || t.friends.Count >= MaxFriends) throw new Err(FriendMax);
		a.requests.Remove(id);
		a.friends.Add(id);
		t.friends.Add(a.id);
	}

	// Removes a friend, denies a request or takes one's own request back.
	static void FriendDelete(Account a, int id)
	{
		var t = Other(id);
		if (!(a.friends.Remove(id) | a.requests.Remove(id) | t.friends.Remove(a.id) | t.requests.Remove(a.id))) throw new Err(NoUser);
	}

	// One gift a friend every 12 hours: a stamina point by mail.
	static void FriendGift(Account a, int id)
	{
		if (!a.friends.Contains(id)) throw new Err(NoUser);
		if (a.gifts.TryGetValue(id, out var last) && DateTime.Now - last < TimeSpan.FromHours(12)) throw new Err(AlreadyDone);
		a.gifts[id] = DateTime.Now;
		SendMail(s_Accounts[id], CustomNetwork.REWARD_TYPE.STAMINA, 0, 1, a.nickname, "Mail_FriendGift");
	}

	// ==================== mail, missions, achievements, tutorial
	static HttpNetwork.Packet MessageList(Account a)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		a.mail.RemoveAll(m => m.receiveLimitTime <= now);
		var p = Reply<CustomNetwork.MESSAGELIST>(a);
		p.messages = a.mail.Select(m => new CustomNetwork.MessageInfo
		{
			messageID = m.messageID, giftType = m.giftType, itemID = m.itemID, amount = m.amount, nickname = m.nickname, text = m.text,
			receiveLimitTime = m.receiveLimitTime - now
		}).ToArray();
		return p;
	}

	static readonly string[] s_RewardNames = { "Money", "Cash", "Stamina", "Mystique", "Stance", "Artifact", "PresentPoint", "Exp", "InstantItem", "HighTicket", "Ticket" };

	static void Receive(Account a, int id)
	{
		var m = a.mail.Find(x => x.messageID == id) ?? throw new Err(BadRequest);
		a.mail.Remove(m);
		bool item = m.giftType >= (int)CustomNetwork.REWARD_TYPE.MYSTIQUE && m.giftType <= (int)CustomNetwork.REWARD_TYPE.ARTIFACT;
		if (m.giftType >= 0 && m.giftType < s_RewardNames.Length) Give(a, s_RewardNames[m.giftType], item ? m.itemID : m.amount);
	}

	// missionID is the daily mission's index; each can be claimed once a day.
	static void Mission(Account a, int id)
	{
		var row = s_Missions.FirstOrDefault(m => m.index == id) ?? throw new Err(BadRequest);
		if (!a.missions.Add(DateTime.Today.ToString("yyyyMMdd") + "/" + id)) throw new Err(AlreadyDone);
		Give(a, row.rewardType, row.rewardValue1);
	}

	static void AchievementReward(Account a, int index)
	{
		var row = s_Achievements.FirstOrDefault(x => x.index == index) ?? throw new Err(BadRequest);
		if (!a.achievements.Add(index)) throw new Err(AlreadyDone);
		a.cash += row.reward;
	}

	// Each tutorial state passed for the first time gives its Config reward.
	static HttpNetwork.Packet Tutorial(Account a, int step)
	{
		CustomNetwork.ServerItemInfo given = null;
		for (int s = a.tutorial + 1; s <= Math.Min(step, 4); s++)
		{
			if (s == 1)
			{
				a.money += s_Config.tutorial1GoldReward;
				string item = s_Config.tutorial1ItemReward.ToString();
				if (s_Items.Any(i => i.index == item) && !a.items.Any(i => i.itemOriginalID == item)) given = AddItem(a, item);
			}
			else if (s == 2) { a.money += s_Config.tutorial2GoldReward; a.cash += s_Config.tutorial2CashReward; }
			else if (s == 3) a.money += s_Config.tutorial3GoldReward;
		}
		a.tutorial = Math.Max(a.tutorial, Math.Min(step, 4));
		var p = Reply<CustomNetwork.TUTORIAL>(a);
		(p.tutorial, p.item) = (a.tutorial, given);
		return p;
	}

	// ==================== shop and items
	static void Pay(Account a, string type, int value)
	{
		if (type == "Money") { if (a.money < value) throw new Err(NoMoney); a.money -= value; }
		else if (type == "Cash") { if (a.cash < value) throw new Err(NoCash); a.cash -= value; }
	}

	/// <summary>Gives a reward named as in the sheets (Money/Gold, Cash, Stamina, Exp/ExpPoint, Ticket, HighTicket, or an
	/// item: Item/Mystique/Stance/Artifact with value = item index); null for what the server does not keep (boosters).</summary>
	static CustomNetwork.GameResultGradeReward Give(Account a, string type, int value)
	{
		var r = new CustomNetwork.GameResultGradeReward { amount = value };
		switch (type)
		{
			case "Money": case "Gold": a.money += value; r.type = (int)CustomNetwork.REWARD_TYPE.MONEY; break;
			case "Cash": a.cash += value; r.type = (int)CustomNetwork.REWARD_TYPE.CASH; break;
			case "Stamina": a.stamina += value; r.type = (int)CustomNetwork.REWARD_TYPE.STAMINA; break;
			case "Exp": case "ExpPoint": AddExp(a, value); r.type = (int)CustomNetwork.REWARD_TYPE.EXP; break;
			case "Ticket": a.lotteryCoupon += value; r.type = (int)CustomNetwork.REWARD_TYPE.TICKET; break;
			case "HighTicket": a.lotteryHighCoupon += value; r.type = (int)CustomNetwork.REWARD_TYPE.HIGHTICKET; break;
			case "Item": case "Mystique": case "Stance": case "Artifact":
				var info = Info(value.ToString());
				if (info.itemType != "Stance" || !a.items.Any(i => i.itemOriginalID == info.index)) AddItem(a, info.index);
				r.type = (int)Enum.Parse(typeof(CustomNetwork.REWARD_TYPE), info.itemType.ToUpperInvariant());
				r.itemID = value;
				r.amount = 1;
				break;
			default: return null;
		}
		return r;
	}

	// Level n goes up after GetLevelInfo(n).nextExp (row n); reaching level L gives the rewards of row L-2.
	static void AddExp(Account a, int exp)
	{
		a.exp += exp;
		while (a.level < s_Levels.Length - 1 && a.exp >= s_Levels[a.level].nextExp)
		{
			a.exp -= s_Levels[a.level].nextExp;
			a.level++;
			a.money += s_Levels[a.level - 2].rewardValueMoney;
			a.cash += s_Levels[a.level - 2].rewardValueCash;
		}
	}

	// grade 1: coupon or money, grades C/B; grade 2: high coupon or cash, grades B/A; weighted by gatchaRate. A repeat of
	// the last draw (its buyID sent back) costs 20 % less; a coupon draw answers buyID 0 (no repeat discount to offer).
	static HttpNetwork.Packet BuyArtifact(Account a, int grade, int buyID)
	{
		if (a.items.Count(i => Info(i.itemOriginalID).itemType == "Artifact") >= a.artifactInvenMax) throw new Err(InvenFull);
		bool coupon = true;
		if (grade == 1 && a.lotteryCoupon > 0) a.lotteryCoupon--;
		else if (grade == 2 && a.lotteryHighCoupon > 0) a.lotteryHighCoupon--;
		else
		{
			coupon = false;
			float price = grade == 1 ? s_Config.normalArtifactBuyPrice : s_Config.rareArtifactBuyPrice;
			if (buyID != 0 && buyID == a.lastBuyID) price *= 0.8f;
			Pay(a, grade == 1 ? "Money" : "Cash", (int)price);
		}
		string[] grades = grade == 1 ? new[] { "C", "B" } : new[] { "B", "A" };
		var pool = s_Items.Where(i => i.itemType == "Artifact" && i.gatchaRate > 0 && grades.Contains(i.grade)).ToArray();
		int roll = Rng.Next(pool.Sum(i => i.gatchaRate));
		var pick = pool.First(i => (roll -= i.gatchaRate) < 0);
		var it = AddItem(a, pick.index);
		a.lastBuyID = coupon ? 0 : ++s_NextBuy;
		var p = Reply<CustomNetwork.GATCHA>(a);
		p.buyID = a.lastBuyID;
		p.itemID = it.itemID;
		p.itemOriginalID = int.Parse(pick.index);
		return p;
	}

	// Under its level limit a mystique costs limitBuyValue cash, else buyValue money.
	static HttpNetwork.Packet BuyMystique(Account a, string index)
	{
		if (Info(index).itemType != "Mystique") throw new Err(NoItem);
		if (a.items.Any(i => i.itemOriginalID == index)) throw new Err(AlreadyDone);
		var row = s_Prices.FirstOrDefault(r => r.type == "Mystique" && r.index.ToString() == index) ?? throw new Err(BadRequest);
		bool locked = row.limitType == "Level" && row.limitValue > a.level;
		Pay(a, locked ? "Cash" : "Money", locked ? row.limitBuyValue : row.buyValue);
		var p = Reply<CustomNetwork.ITEM>(a);
		p.item = AddItem(a, index);
		return p;
	}

	// A stance's price row is its classType's; under the level limit the limit price applies.
	static HttpNetwork.Packet BuyStance(Account a, string index)
	{
		var info = Info(index);
		if (info.itemType != "Stance") throw new Err(NoItem);
		if (a.items.Any(i => i.itemOriginalID == index)) throw new Err(AlreadyDone);
		var row = s_Prices.LastOrDefault(r => r.type == info.classType) ?? throw new Err(BadRequest);
		bool open = row.limitType == "None" || a.level >= row.limitValue;
		Pay(a, open ? row.buyType : row.limitBuyType, open ? row.buyValue : row.limitBuyValue);
		var p = Reply<CustomNetwork.ITEM>(a);
		p.item = AddItem(a, index);
		return p;
	}

	// Opens the next slot (2, then 3); while its limit is unmet the limit price applies.
	static void BuySlot(Account a, bool mystique)
	{
		int next = (mystique ? a.mystiqueSlot : a.artifactSlot) + 1;
		var row = s_Prices.FirstOrDefault(r => r.type == (mystique ? "MystiqueSlot" : "ArtifactSlot") && r.index == next) ?? throw new Err(AlreadyDone);
		bool locked = row.limitType == "Cash" || (row.limitType == "Level" && row.limitValue > a.level)
			|| (row.limitType == "StageClear" && a.stages.Count < s_Stages.Length);
		Pay(a, locked ? row.limitBuyType : row.buyType, locked ? row.limitBuyValue : row.buyValue);
		if (mystique) a.mystiqueSlot = next;
		else a.artifactSlot = next;
	}

	// slot is 1-based; the item leaves its old slot and replaces the slot's item.
	static void Equip(Account a, string type, int id, int slot)
	{
		OwnedItem(a, id, type);
		bool mystique = type == "Mystique";
		if (slot < 1 || slot > (mystique ? a.mystiqueSlot : a.artifactSlot)) throw new Err(Locked);
		List<int> ids = mystique ? a.mystiques : a.artifacts, slots = mystique ? a.mystiqueSlots : a.artifactSlots;
		int i = ids.IndexOf(id);
		if (i >= 0) { ids.RemoveAt(i); slots.RemoveAt(i); }
		i = slots.IndexOf(slot - 1);
		if (i >= 0) { ids.RemoveAt(i); slots.RemoveAt(i); }
		ids.Add(id);
		slots.Add(slot - 1);
	}

	// Enchant row = level - 1. Stances pay money and always succeed; mystiques and artifacts pay money (priceType 1)
	// and succeed by the row's <type>Rate percent, or pay <type>Cash (priceType 2) and always succeed. Level 8 is the top.
	static HttpNetwork.Packet UpgradeItem(Account a, int id, int priceType)
	{
		var it = a.items.Find(i => i.itemID == id) ?? throw new Err(NoItem);
		var info = Info(it.itemOriginalID);
		if (it.level >= 8 || it.level > s_Enchant.Length) throw new Err(AlreadyDone);
		var row = s_Enchant[it.level - 1];
		string t = info.enchantPriceType;
		bool ok = true;
		if (info.itemType == "Stance" || priceType == 1)
		{
			Pay(a, "Money", (int)Col(row, t));
			if (info.itemType != "Stance") ok = Rng.NextDouble() * 100 < Col(row, t + "Rate");
		}
		else Pay(a, "Cash", (int)Col(row, t + "Cash"));
		if (ok) it.level++;
		var p = Reply<CustomNetwork.UPGRADEITEM>(a);
		p.upgrade = ok ? 1 : 0;
		return p;
	}

	static void SellArtifact(Account a, int id)
	{
		var it = OwnedItem(a, id, "Artifact");
		if (a.artifacts.Contains(id)) throw new Err(Locked);
		a.items.Remove(it);
		a.money += Info(it.itemOriginalID).sellPrice;
	}

	// Money, stamina and packages cost `price` cash; cash products were paid in the store (the client asks only after
	// the billing plug-in answered paid).
	static void BuyShopItem(Account a, int id)
	{
		var row = s_Shop.FirstOrDefault(s => s.itemID == id) ?? throw new Err(BadRequest);
		Pay(a, "Cash", row.productType == "Cash" ? 0 : row.price);
		if (row.productType == "Package")
			foreach (var part in row.amount.Trim('"').Split(','))
			{
				var kv = part.Trim().Split(' ');
				Give(a, kv[0], int.Parse(kv[1]));
			}
		else Give(a, row.productType, int.Parse(row.amount) + row.moreAmount);
	}

	// ==================== games
	// A game costs one stamina; stage w (0-based) needs stage w (1-based) cleared, except the first.
	static void EnterGame(Account a, bool survival, int stage, int friendID)
	{
		Regen(a);
		if (!survival && (stage < 0 || stage >= s_Stages.Length || (stage > 0 && !a.stages.ContainsKey(stage)))) throw new Err(Locked);
		if (a.stamina < 1) throw new Err(NoStamina);
		a.stamina--;
		if (friendID != 0) a.plays[friendID] = DateTime.Now;
	}

	// The best survival score is the league score. The game's own money and exp, plus for a stage its row's
	// rewardValue1 money and rewardValue2 exp (halved on a loss); a reward box from "Reward_Stage" for a stage win or
	// any survival game; for a stage win the grade (stars) is the number of gradeRewardNCount that the success count
	// reaches, and each newly reached grade gives its reward.
	static HttpNetwork.Packet GameResult(Account a, bool survival, int stage, bool win, int score, int money, int exp)
	{
		if (!survival && (stage < 0 || stage >= s_Stages.Length)) throw new Err(BadRequest);
		if (survival) a.score = Math.Max(a.score, score);   // the league ranks survival games
		a.money += Math.Max(0, money);
		int addExp = Math.Max(0, exp);
		var grades = new List<CustomNetwork.GameResultGradeReward>();
		CustomNetwork.ClearStage clear = null;
		var reward = new CustomNetwork.GameResultGradeReward();
		if (!survival)
		{
			var row = s_Stages[stage];
			a.money += row.rewardValue1 / (win ? 1 : 2);
			addExp += row.rewardValue2 / (win ? 1 : 2);
			if (win)
			{
				if (!a.stages.TryGetValue(stage + 1, out clear)) a.stages[stage + 1] = clear = new CustomNetwork.ClearStage { stage = stage + 1 };
				clear.count++;
				clear.score = Math.Max(clear.score, score);
				int[] need = { row.gradeReward1Count, row.gradeReward2Count, row.gradeReward3Count };
				string[] types = { row.gradeRewardType1, row.gradeRewardType2, row.gradeRewardType3 };
				int[] values = { row.gradeRewardValue1, row.gradeRewardValue2, row.gradeRewardValue3 };
				for (; clear.grade < 3 && clear.count >= need[clear.grade]; clear.grade++)
				{
					var r = Give(a, types[clear.grade], values[clear.grade]);
					if (r != null) grades.Add(r);
				}
			}
		}
		if (win || survival)
		{
			var box = s_Gambling.Where(g => g.groupID == "Reward_Stage").ToArray();
			float roll = (float)Rng.NextDouble() * box.Sum(g => g.rate);
			var pick = box.FirstOrDefault(g => (roll -= g.rate) < 0) ?? box.Last();
			reward = Give(a, pick.type, pick.type == "Mystique" || pick.type == "Stance" || pick.type == "Artifact" ? pick.itemIndex : pick.count) ?? reward;
			reward.amount = pick.count;
		}
		AddExp(a, addExp);
		var p = Reply<CustomNetwork.GAMERESULT>(a);
		p.reward = reward;
		p.gradeReward = grades.ToArray();
		p.stage = clear;
		return p;
	}
}
