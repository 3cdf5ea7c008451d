// Stands in for the game server's database: given a state file (the start gives one), the players and the counters
// are read from it when the server starts and written back after every request, so that the next run of the program
// finds them. Without one the server starts freshly seeded and keeps its state in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static partial class GameServer
{
	static string s_StateFile;
	static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { IncludeFields = true };

	class State
	{
		public Dictionary<int, Account> accounts;
		public int nextUser, nextItem, nextMail, nextBuy;
		public DateTime leagueEnd;
	}

	// The kept state, else a freshly seeded one.
	static void LoadState()
	{
		if (s_StateFile == null || !File.Exists(s_StateFile)) { Seed(); return; }
		var st = JsonSerializer.Deserialize<State>(File.ReadAllText(s_StateFile), s_Json);
		s_Accounts.Clear();
		foreach (var kv in st.accounts) s_Accounts[kv.Key] = kv.Value;
		(s_NextUser, s_NextItem, s_NextMail, s_NextBuy, LeagueEnd) = (st.nextUser, st.nextItem, st.nextMail, st.nextBuy, st.leagueEnd);
	}

	static void SaveState()
	{
		if (s_StateFile == null) return;
		var st = new State { accounts = s_Accounts, nextUser = s_NextUser, nextItem = s_NextItem, nextMail = s_NextMail, nextBuy = s_NextBuy, leagueEnd = LeagueEnd };
		File.WriteAllText(s_StateFile, JsonSerializer.Serialize(st, s_Json));
	}
}
