// Stand-in for the Lobi sign-in and ranking service. No server is reached: the account and the
// rankings are kept in lobi.json in the save folder, and every answer goes back as the service
// sends it, a JSON text passed with SendMessage to the named object's named method, a frame later.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public class LobiBoard
	{
		public string Player { get; set; }
		public Dictionary<string, Dictionary<string, long>> Rankings { get; set; } = new Dictionary<string, Dictionary<string, long>>();

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "lobi.json"); } }

		public static LobiBoard Load()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<LobiBoard>(File.ReadAllText(FilePath)) : new LobiBoard();
		}

		public void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(this));
		}

		public Dictionary<string, long> Ranking(string id)
		{
			if (!Rankings.ContainsKey(id)) Rankings[id] = new Dictionary<string, long>();
			return Rankings[id];
		}

		internal static void Answer(string objectName, string callback, object message)
		{
			string json = JsonSerializer.Serialize(message);
			Engine.Post(() =>
			{
				GameObject target = GameObject.Find(objectName);
				if (target != null) target.SendMessage(callback, json);
			});
		}
	}

	public static class LobiCoreBridge
	{
		public static bool IsSignedIn() { return LobiBoard.Load().Player != null; }
	}

	public static class LobiCoreAPIBridge
	{
		public static void SignupWithBaseName(string gameObjectName, string callbackMethodName, string baseName)
		{
			LobiBoard board = LobiBoard.Load();
			string name = baseName;
			// Names are checked only against players in the kept rankings, with numbers from 2
			// appended: if "Player" and "Player2" both hold scores, the new name is "Player3".
			for (int i = 2; board.Rankings.Values.Any(r => r.ContainsKey(name)); i++) name = baseName + i;
			board.Player = name;
			board.Save();
			Debug.Log("[Lobi] signed up as " + name);
			LobiBoard.Answer(gameObjectName, callbackMethodName, new { status_code = "0", result = new { user = new { name } } });
		}
	}

	public static class LobiRankingAPIBridge
	{
		public enum RankingRange { Today, Week, All }
		public enum RankingCursorOrigin { Top, Self }

		public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			LobiBoard board = LobiBoard.Load();
			bool ok = board.Player != null;
			if (ok)
			{
				Dictionary<string, long> ranking = board.Ranking(rankingId);
				ranking[board.Player] = System.Math.Max(score, ranking.TryGetValue(board.Player, out long old) ? old : long.MinValue);
				board.Save();
				Debug.Log("[Lobi] score " + score + " sent to " + rankingId);
			}
			LobiBoard.Answer(gameObjectName, callbackMethodName, new { status_code = ok ? "0" : "1", result = new { success = ok ? "1" : "0" } });
		}

		/// <summary>Answers with the player's own place (self_order) among the kept scores.</summary>
		public static void GetRanking(string gameObjectName, string callbackMethodName, string rankingId,
			RankingRange range, RankingCursorOrigin origin, int cursor, int limit)
		{
			// range, origin, cursor and limit are ignored, so every kept score counts for any
			// period. Ties share a place: with scores 90, 80, 80, each 80 gets rank 2.
			LobiBoard board = LobiBoard.Load();
			Dictionary<string, long> ranking = board.Ranking(rankingId);
			string rank = "", score = "";
			if (board.Player != null && ranking.TryGetValue(board.Player, out long own))
			{
				rank = (1 + ranking.Values.Count(s => s > own)).ToString();
				score = own.ToString();
			}
			LobiBoard.Answer(gameObjectName, callbackMethodName, new { status_code = "0", result = new { self_order = new { rank, score } } });
		}
	}

	public static class LobiRankingBridge
	{
		public static void PresentRanking()
		{
			Debug.Log("[Lobi] ranking:");
			foreach (KeyValuePair<string, Dictionary<string, long>> ranking in LobiBoard.Load().Rankings)
			{
				int place = 1;
				foreach (KeyValuePair<string, long> entry in ranking.Value.OrderByDescending(e => e.Value))
					Debug.Log(string.Format("  {0} #{1} {2} {3}", ranking.Key, place++, entry.Key, entry.Value));
			}
		}
	}
}
