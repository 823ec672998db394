using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using GooglePlayGames.BasicApi.SavedGame;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Syncs each world's best result with a Play Games saved game named "BubbleShooterDeluxeSave".
/// Save uploads the local bests and Load overwrites them from a readable save; either one ends in
/// onSuccess or onError once the snapshot request is made.
/// </summary>
class SaveSystem
{
	/// <summary>
	/// Both callbacks start as empty delegates, so they can be invoked even if nobody subscribed.
	/// </summary>
	public Action onSuccess = delegate {};
	public Action onError = delegate {};
	
	public void Save()
	{
		Social.localUser.Authenticate((bool success) =>
		     {
				if (success)
				{
					OpenSavedGame(OnSavedGameSelectedSave);
				}
			});
	}

	public void Load()
	{
		Social.localUser.Authenticate((bool success) =>
		                              {
			if (success)
			{
				OpenSavedGame(OnSavedGameSelectedLoad);
			}
		});
	}

	void OpenSavedGame(Action<SavedGameRequestStatus, ISavedGameMetadata> OnSavedGameSelected)
	{
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;


		// When copies conflict, the one saved last wins.
		savedGameClient.OpenWithAutomaticConflictResolution("BubbleShooterDeluxeSave",
		                                                    DataSource.ReadCacheOrNetwork,
		                                                    ConflictResolutionStrategy.UseMostRecentlySaved,
		                                                    OnSavedGameSelected);
	}

	public void OnSavedGameSelectedSave(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			byte[] newData = PlayerPrefsToByte();
			SaveGame(game, newData);
		}
		else
		{
			onError.Invoke();
		}
	}

	public void OnSavedGameSelectedLoad(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			LoadGame(game);
		}
		else
		{
			onError.Invoke();
		}
	}

	void LoadGame(ISavedGameMetadata game)
	{
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
	}

	void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{
		if (status == SavedGameRequestStatus.Success && BytesToPlayerPrefs(data))
		{
			// handle processing the byte array data
			onSuccess.Invoke();
		}
		else
		{
			// handle error
			onError.Invoke();
		}
	}

	void SaveGame (ISavedGameMetadata game, byte[] savedData)
	{
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

		// Played time and description both come from Time.time, the seconds since the app started.
		SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
			.WithUpdatedPlayedTime(TimeSpan.FromSeconds(Time.time))
				.WithUpdatedDescription("Saved game at " + Time.time)
				.Build();
		
		savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
	}

	public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		// handle results
		if (status == SavedGameRequestStatus.Success)
		{
			onSuccess.Invoke();
		}
		else
		{
			onError.Invoke();
		}
	}

	private byte[] PlayerPrefsToByte()
	{
		//serialize PlayerPrefs into a StorableV1 object
		StorableV1 psrc = new StorableV1();
		psrc.best_easy = World.GetWorld (World.Worlds.REALLY_EASY).BestSucceed();
		psrc.best_normal = World.GetWorld (World.Worlds.NORMAL).BestSucceed();
		psrc.best_normal2 = World.GetWorld (World.Worlds.NORMAL2).BestSucceed();
		
		return psrc.ToBytes();
	}

	//We put data inside the Player preferences
	private bool BytesToPlayerPrefs(byte[] src)
	{
		// A blob that fails to deserialize leaves the local bests as they are.
		StorableV1 pdst = StorableV1.FromBytes(src);
		if (pdst == null)
			return false;
		
		// These keys match the ones BestSucceed reads, so restored values show up immediately.
		PlayerPrefs.SetInt(World.GetWorld (World.Worlds.REALLY_EASY).PrefsKey(), pdst.best_easy);
		PlayerPrefs.SetInt(World.GetWorld (World.Worlds.NORMAL).PrefsKey(), pdst.best_normal);
		PlayerPrefs.SetInt(World.GetWorld (World.Worlds.NORMAL2).PrefsKey(), pdst.best_normal2);	
		return true;
	}
}
