/*
 * Holds the stages read from the "campaign" text resource, the index of the stage being played and
 * the current villain. Each villain change is announced through a static event. Start and Stop
 * reset the index and statistics, while the game advances StageIndex directly.
 */
using UnityEngine;


public class Campaign
{
	public int StageIndex;
	public CampaignStageInfo[] Stages;
	public CampaignStatistics Statistics;

	public CampaignStageInfo CurrentStage
	{
		get
		{
			// An out-of-range index gives null rather than throwing: with 3 stages, index 3
			// returns null.
			if (StageIndex < 0 || StageIndex > (Stages.Length - 1))
			{
				return null;
			}
			return Stages[StageIndex];
		}
	}

	public int NumStages
	{
		get { return Stages.Length; }
	}

	public bool Started { get { return _started; } }

	public Villain CurrentVillain
	{
		get { return _currentVillain; }
		set
		{
			// The event is raised on every assignment, null included, so listeners also hear when
			// a villain is cleared.
			_currentVillain = value;
			if (VillainSpawned != null)
			{
				VillainSpawned(_currentVillain);
			}
		}
	}

	public static event System.Action<Villain> VillainSpawned;

	private Villain _currentVillain;

	private bool _started;

	public Campaign()
	{
		// Level setup
		Jeli campaign = Jeli.Parse(Resources.Load<TextAsset>("campaign").text);
		Stages = new CampaignStageInfo[campaign.CountChildren()];
		for (int i = 0; i < Stages.Length; i++)
		{
			var stage = campaign.GetChild(i);
			var stageInfo = new CampaignStageInfo();
			Stages[i] = stageInfo;
			stageInfo.VillainID = stage["Villain"].Value;
		}
	}

	public void Start()
	{
		_started = true;
		StageIndex = 0;

		Statistics = new CampaignStatistics();
	}

	public void Stop()
	{
		_started = false;
		StageIndex = 0;

		Statistics = null;

		CurrentVillain = null;
	}
}

public class CampaignStageInfo
{
	public string VillainID;
}

public class CampaignStatistics
{
}
