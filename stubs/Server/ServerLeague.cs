// Stands in for the game server: the weekly league. Grade 1 is the top league, the RankReward sheet's last grade the
// bottom one where players start. When a league ends, each player's grade and place are kept for the next ranking
// list, the money and cash rewards of the place are given (boosters are granted by the client), the first three of
// each league go up one grade, and scores start anew.
using System;
using System.Linq;

public static partial class GameServer
{
	static GameInfo.RankRewardInfo[] s_RankRewards;

	/// <summary>When the running league ends (Monday 00:00); a test may move it.</summary>
	public static DateTime LeagueEnd;

	static DateTime NextMonday()
	{
		var today = DateTime.Today;
		return today.AddDays(((int)DayOfWeek.Monday - (int)today.DayOfWeek + 6) % 7 + 1);
	}

	static void EndLeague()
	{
		foreach (var league in s_Accounts.Values.GroupBy(a => a.leagueGrade).ToArray())
		{
			var row = s_RankRewards.First(r => r.index == league.Key);
			foreach (var r in Ranking(league.First()))
			{
				var a = s_Accounts[r.userID];
				a.lastLeague = new CustomNetwork.LeagueInfo { grade = a.leagueGrade, rank = r.rank };
				string[] reward = (r.rank == 1 ? row.first : r.rank == 2 ? row.second : r.rank == 3 ? row.third
					: r.rank < 11 ? row.tenthOver : r.rank < 51 ? row.fiftiethOver : row.hundredthOver).Split(' ');
				Give(a, reward[0], int.Parse(reward[1]));
				if (r.rank <= 3 && a.leagueGrade > 1) a.leagueGrade--;
			}
		}
		foreach (var a in s_Accounts.Values) a.score = 0;
		LeagueEnd = NextMonday();
	}
}
