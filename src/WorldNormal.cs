public partial class WorldNormal : World {

	/// <summary>
	/// Adds no setup of its own beyond World's constructor.
	/// </summary>
	public WorldNormal() : base() { }

	public override string HumanName() {
		return "Normal 1";
	}

	public override string PrefsKey() {
		// Fixed key, distinct from the label HumanName returns.
		return "best_level_passed_normal";
	}
}
