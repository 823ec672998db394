/*
 * Base class for worlds: Fill builds the level list lazily on first access, and the best result is
 * read from PlayerPrefs under the subclass key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public abstract class World {
	public List<Level> list = new List<Level>();

	public List<Level> Get() {
		if (list.Count == 0)  {
			Fill ();
		}
		return list;
	}

	public abstract void Fill ();
	public enum Worlds {
		REALLY_EASY,
		NORMAL,
		NORMAL2
	}

	/// <summary>
	/// Ids are 1-based and valid from 1 through Count.
	/// </summary>
	public bool Exists(int _id) {
		return _id >=1 && _id <= Count ();
	}

	public Level Get(int _id) {
		return Get ()[_id-1];
	}
	
	public int Count() {
		return Get().Count;
	}

	public int BestSucceed() {
		return PlayerPrefs.GetInt(PrefsKey (), 0);
	}

	public abstract string PrefsKey();
	public abstract string HumanName ();

	/// <summary>
	/// Each call makes a new instance, so its level list is filled again on first use.
	/// </summary>
	public static World GetWorld(Worlds w) {
		switch (w) {
		case Worlds.REALLY_EASY:
			return new WorldEasy();
		case Worlds.NORMAL:
			return new WorldNormal();
		case Worlds.NORMAL2:
			return new WorldNormal2();
		default:
			return new WorldEasy(); //Should never happens
		}
	}
}
