/*
 * A popup for a locked location that explains what unlocks it. Awake finds the text fields and
 * makes the view refresh whenever the show animation begins. UpdateQuestView splits LocationName
 * into a name line and a locked line. It shows the quest view when QuestId is the last quest in
 * the active quest's chain, and the levels view otherwise.
 */
using System;
using UnityEngine;

public class LockedLocationPopup : Popup, IQuestView
{
	public string QuestId { get; set; }

	public string LocationName { get; set; }

	private GameObject questLimitView;

	private GameObject levelsLimitView;

	private TypogenicText questBtnText;

	private QuestManager qm;

	private TypogenicText questViewDescription;

	private TypogenicText levelsViewDescription;

	private TypogenicText locationNameText;

	private TypogenicText locationLockedText;

	private TypogenicText unlockBtnText;

	protected override void Awake() {
		base.Awake();
		qm = Singleton<GameEngine>.Instance.questManager;
		questLimitView = base.transform.FindChild("Content/QuestLimitView").gameObject;
		questViewDescription = questLimitView.transform.Find("Description").GetComponent<TypogenicText>();
		levelsLimitView = base.transform.FindChild("Content/LevelsLimitView").gameObject;
		levelsViewDescription = levelsLimitView.transform.Find("Description").GetComponent<TypogenicText>();
		
		locationNameText = base.transform.Find("Content/Title/LocationName").GetComponent<TypogenicText>();
		locationLockedText = base.transform.Find("Content/Title/IsLocked").GetComponent<TypogenicText>();

		questBtnText = questLimitView.transform.Find("QuestBtn/Label").GetComponent<TypogenicText>();
		
		OnShowAnimationBegin += delegate()
		{
			UpdateQuestView();
		};
	}
	
	public string GetQuestId()
	{
		return this.QuestId;
	}
	
	public void UpdateQuestView()
	{
		ResetView();
		// LocationName must contain a newline. The text before it is the title and the text after
		// it is the locked caption. The description uses the whole name with newlines turned into
		// spaces.
		string[] titles = this.LocationName.Split(new string[] {"\n"}, StringSplitOptions.None);
		locationNameText.Text = titles[0];
		locationLockedText.Text = titles[1];
		Quest activeQuest = qm.ActiveQuest; 
		// Comparing with the end of the chain lets the popup recognise its quest while an earlier
		// quest in the same chain is active.
		if(activeQuest != null && this.QuestId ==GetLastChainedQuest(activeQuest).ID)
		{
			QuestStatus status = qm.GetQuestStatus(activeQuest.ID);
			// An Available quest hasn't been started, so the button offers to begin; any other
			// status offers to continue.
			if (status == QuestStatus.Available)
			{
				questBtnText.Text = Strings.Get("Popup.LockedLocation.Begin");
			}
			else
			{
				questBtnText.Text = Strings.Get("Popup.LockedLocation.Continue");
			}
			questLimitView.SetActive(true);
			questViewDescription.Text = string.Format(Strings.Get("Popup.LockedLocation.Description.Quests"), this.LocationName.Replace("\n"," "));
		}
		else
		{
			levelsLimitView.SetActive(true);
			levelsViewDescription.Text = string.Format(Strings.Get("Popup.LockedLocation.Description.Levels"), this.LocationName.Replace("\n", " "));
		}
	}
	
	private void ResetView()
	{
		this.levelsLimitView.SetActive(false);
		this.questLimitView.SetActive(false);
	}

	public GameObject GetQuestViewObject()
	{
		return base.gameObject;
	}

	private Quest GetLastChainedQuest(Quest quest)
	{
		// Follows NextQuest links until one is null or empty, so the links must end for this to
		// return.
		while (!string.IsNullOrEmpty(quest.NextQuest))
		{
			quest = qm.GetQuestById(quest.NextQuest);
		}
		return quest;
	}
}
