/// <summary>
/// Plain data holders: one pairs a mission id with an objective and odds; the other holds a
/// leaderboard id and per-platform ids, serializable for Unity.
/// </summary>
public class MissionDefinition
{
	public string id;
	public int objective;
	public int odds;

	public MissionDefinition(string id, int objective, int odds)
	{
		this.id = id;
		this.objective = objective;
		this.odds = odds;
	}
}

[System.Serializable]
public class LeaderboardDefinition
{
	[UnityEngine.SerializeField]
	public string Id;

	[UnityEngine.SerializeField]
	public string AndroidId;

	[UnityEngine.SerializeField]
	public string AppleId;
}
