/*
 * Gives a World variant its display name and the preferences key it returns.
 */
using UnityEngine;

public partial class WorldNormal2 : World {
    public WorldNormal2() : base() {
    }
    public override string HumanName() {
        return "Normal 2";
    }
	public override string PrefsKey() {
		return "best_level_passed_normal_2";
	}
}
