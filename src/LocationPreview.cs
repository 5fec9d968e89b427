/*
 * A map button for a location that looks locked or unlocked depending on whether its unlock quest
 * has been rewarded. Start collects the sprite renderers to tint, then UpdateQuestView shows one
 * view and tints it at once. AnimateUnlock instead spins and shrinks the lock while AnimateColor
 * fades the tint to white over one second, and it swaps the views when the lock tween completes.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LocationPreview : ButtonScript, IQuestView
{
	public string UnlockQuestId;
	public GameObject LocationView;
	public GameObject LockedView;
	public GameObject UnlockedView;
	public GameObject Highlight;
	public string LocationNameId;
	private List<SpriteRenderer> partsToColorize;
	
	protected override void Start()
	{
		base.Start();
		partsToColorize = GetPartsToColorize();
		UpdateQuestView();
	}
	
	public void UpdateQuestView()
	{
		this.ResetView();
		QuestStatus questStatus;
		// An empty quest id means the location needs no quest, so it is treated as already
		// unlocked.
		if (this.UnlockQuestId.Equals(string.Empty))
		{
			questStatus = QuestStatus.Rewarded;
		}
		else
		{
			questStatus = Singleton<GameEngine>.Instance.questManager.GetQuestStatus(this.UnlockQuestId);
		}
		if (questStatus != QuestStatus.Rewarded)
		{
			LockedView.SetActive(true);
			// Locked locations are darkened to grey, and unlocked ones are set back to white.
			ChangeLocationColor(new Color(0.43f, 0.43f, 0.43f), 0);
		}
		else
		{
			UnlockedView.SetActive(true);
			ChangeLocationColor(Color.white, 0);
		}
	}
	
	public GameObject GetQuestViewObject()
	{
		return base.gameObject;
	}
	
	private void ResetView()
	{
		this.LockedView.SetActive(false);
		this.UnlockedView.SetActive(false);
	}
	
	public string GetQuestId()
	{
		return this.UnlockQuestId;
	}

	public void AnimateUnlock()
	{
		// This only animates while the locked view is showing, so calling it on an unlocked
		// location does nothing.
		if (LockedView.activeInHierarchy)
		{
			Singleton<SoundManager>.Instance.PlayDoorsOpenSound();
			GameObject lockObject = LockedView.transform.Find("Lock").gameObject;
			LeanTween.rotateAround(lockObject, Vector3.forward, 360, 1f);
			LeanTween.scale(lockObject, new Vector2(0, 0), 1f).setOnComplete(new Action(delegate ()
			{
				this.LockedView.SetActive(false);
				this.UnlockedView.SetActive(true);
			}));
			this.ChangeLocationColor(Color.white, 1);
		}
	}

	private void ChangeLocationColor(Color color, float time = 0)
	{
		// A time of zero applies the colour at once; any other value fades it over that many
		// seconds.
		if (time == 0)
		{
			foreach (var item in partsToColorize)
			{
				item.material.color = color;
			}
		}
		else
		{
			StartCoroutine(AnimateColor(color, time));
		}
	}

	private IEnumerator AnimateColor(Color color, float time)
	{
		// The starting colours are saved by index, so each part blends from its own colour.
		List<Color> initialColors = new List<Color>(partsToColorize.Select(part => part.material.color));
		float elapsedTime = 0;
		// The loop stops before t = 1, so the target colour is set once it ends.
		while (elapsedTime < time)
		{
			for (int i = 0; i < partsToColorize.Count; i++)
			{
				partsToColorize[i].material.color = Color.Lerp(initialColors[i], color, elapsedTime / time);
			}
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		ChangeLocationColor(color);
	}

	private List<SpriteRenderer> GetPartsToColorize()
	{
		List<SpriteRenderer> items = new List<SpriteRenderer>();
		items.Add(GetComponent<SpriteRenderer>());
		items.AddRange(UnlockedView.GetComponentsInChildren<SpriteRenderer>());
		foreach (var item in LockedView.GetComponentsInChildren<SpriteRenderer>())
		{
			// Renderers under the Lock child are left out, so the lock keeps its colour while it
			// scales away.
			if (!item.transform.parent.name.Equals("Lock"))
			{
				items.Add(item);
			}
		}
		return items;
	}
}
