// Stand-in for the Google Play Games plugin: sign-in, achievements, leaderboards and saved games.
// Sign-in succeeds unless the player refuses it; what is reported is printed on standard output;
// saved games are kept in memory for the process.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		/// <summary>The player refuses the sign-in (the example's `signin off`).</summary>
		public static bool refused;
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform ();
		public ISavedGameClient SavedGame { get; } = new SavedGameClient ();
		public ILocalUser localUser { get { return this; } }

		/// <summary>
		/// Empty in this stub, so the configuration is not applied, while the plugin sets up its
		/// client with it.
		/// </summary>
		public static void InitializeInstance (PlayGamesClientConfiguration config) {
		}

		public static PlayGamesPlatform Activate () {
			Social.Active = Instance;
			return Instance;
		}

		public void Authenticate (Action<bool> callback) {
			// The callback runs at once with !refused, while the plugin reports success only after
			// a real sign-in with Play Games services.
			callback (!refused);
		}

		public void ReportProgress (string id, double progress, Action<bool> callback) {
			Console.WriteLine ("achievement " + id + " " + progress);
			callback (true);
		}

		public void ReportScore (long score, string board, Action<bool> callback) {
			Console.WriteLine ("score " + score + " to " + board);
			callback (true);
		}

		public void ShowAchievementsUI () {
			Console.WriteLine ("achievements shown");
		}

		public void ShowLeaderboardUI () {
			Console.WriteLine ("leaderboard shown");
		}
	}

	class SavedGameClient : ISavedGameClient {
		Dictionary<string, byte[]> committed = new Dictionary<string, byte[]> ();

		class Metadata : ISavedGameMetadata {
			public string Filename { get; set; }
		}

		public void OpenWithAutomaticConflictResolution (string filename, DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) {
			callback (SavedGameRequestStatus.Success, new Metadata { Filename = filename });
		}

		public void ReadBinaryData (ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback) {
			// Saved data lives only in this process's memory, and a file that was never committed
			// reads as an empty array.
			callback (SavedGameRequestStatus.Success, committed.TryGetValue (game.Filename, out byte[] data) ? data : new byte[0]);
		}

		public void CommitUpdate (ISavedGameMetadata game, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) {
			committed [game.Filename] = data;
			callback (SavedGameRequestStatus.Success, game);
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public enum DataSource { ReadCacheOrNetwork }

	public enum ConflictResolutionStrategy { UseMostRecentlySaved }

	public class PlayGamesClientConfiguration {
		public class Builder {
			public Builder EnableSavedGames () { return this; }
			public PlayGamesClientConfiguration Build () { return new PlayGamesClientConfiguration (); }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame {
	public enum SavedGameRequestStatus { Success }

	public interface ISavedGameMetadata {
		string Filename { get; }
	}

	public interface ISavedGameClient {
		void OpenWithAutomaticConflictResolution (string filename, DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData (ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback);
		void CommitUpdate (ISavedGameMetadata game, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	public struct SavedGameMetadataUpdate {
		public class Builder {
			public Builder WithUpdatedPlayedTime (TimeSpan playedTime) { return this; }
			public Builder WithUpdatedDescription (string description) { return this; }
			public SavedGameMetadataUpdate Build () { return new SavedGameMetadataUpdate (); }
		}
	}
}

namespace GooglePlayGames.OurUtils {
	/// <summary>Only so that the game's `using GooglePlayGames.OurUtils` resolves.</summary>
	public static class Logger {
	}
}
