/*
 * Runs the lock-picking mini game. A column of panels slides sideways, and each tap drops the key
 * one row. If the key touches a panel the game resets, and if it passes the last panel the player
 * wins. Awake picks the level's panel data, creates the panels at random positions and starts them
 * moving. Each panel first slides to x 0, then goes back and forth to its right border at its own
 * speed. currentPanel tracks the key's row, and the tap area's collider blocks input while a drop
 * or reset is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LockPickingScript : MiniGameView
{
	/// <summary>
	/// This is the vertical gap between panel rows, and it is also the key's drop on each tap, so
	/// one tap lowers the key by exactly one row.
	/// </summary>
	const float panelPaddingY = 0.93f;
	LockPickingLevelData levelData;
	private string panelName = "panel";
	private float keyStep = panelPaddingY;
	public GameObject key;
	private List<GameObject> panels;
	private int currentPanel;
	private Vector3 initKeyPosition;
	private Vector3 panelStartPosition = new Vector3(0, 3.04f, -10);
	private float panelWidth = 4.8f;
	private float panelSidePaddingX = 0.14f;
	private float initPanelX;
	private bool isPlay = true;
	private bool isWin;
	/// <summary>
	/// These entries are indexed by GetCurrentLevelNumber, so the level number must be between 0
	/// and 9.
	/// </summary>
	private LockPickingLevelData[] levelsData = {
		new LockPickingLevelData().AddPanel(1, 2),
		new LockPickingLevelData().AddPanel(.75f, 2).AddPanel(1, 3),
		new LockPickingLevelData().AddPanel(.75f, 2).AddPanel(1, 4).AddPanel(.75f, 2),
		new LockPickingLevelData().AddPanel(1, 4).AddPanel(1, 5).AddPanel(1, 6),
		new LockPickingLevelData().AddPanel(.7f, 4).AddPanel(.8f, 5).AddPanel(.9f, 6).AddPanel(1, 7),
		new LockPickingLevelData().AddPanel(.75f, 5).AddPanel(.65f, 1).AddPanel(.8f, 6).AddPanel(.7f, 2),
		new LockPickingLevelData().AddPanel(.9f, 5).AddPanel(.9f, 6).AddPanel(.9f, 7).AddPanel(.9f, 8).AddPanel(.9f, 9),
		new LockPickingLevelData().AddPanel(.8f, 9).AddPanel(.7f, 6).AddPanel(.65f, 1).AddPanel(.85f, 7).AddPanel(.6f, 2),
		new LockPickingLevelData().AddPanel(.9f, 7).AddPanel(.9f, 7).AddPanel(.9f, 7).AddPanel(.9f, 7).AddPanel(.9f, 7).AddPanel(.9f, 7),
		new LockPickingLevelData().AddPanel(1, 9).AddPanel(.95f, 8).AddPanel(.9f, 7).AddPanel(.85f, 6).AddPanel(.8f, 5).AddPanel(.9f, 8)
	};
	private GameObject block;
	private GameObject tapArea;
	
	protected override void CreateLevelsData()
	{
		this.levelData = this.levelsData[this.GetCurrentLevelNumber()];
	}
	
	private void Awake()
	{
		base.minigameType = MiniGamesManager.MiniGameType.LockPicking;
		this.tapArea = GameObject.Find("Tap Area");
		this.CreateLevelsData();
		this.CreatePanels();
		this.initPanelX = this.panels[0].transform.position.x;
		this.MovePanels();
		// The key's starting position is saved so ResetGame can put it back there.
		this.initKeyPosition = this.key.transform.position;
		this.StartIdle();
	}
	
	private void CreatePanels()
	{
		this.panels = new List<GameObject>();
		for (int i = 0; i < this.levelData.NumberOfPanels; i++)
		{
			GameObject panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("panel"));
			// The name must contain panelName, because OnKeyTriggerEnter tells panels from other
			// colliders by the parent's name.
			panel.name = this.panelName + i;
			this.SetHole(panel, this.levelData.GetPanel(i));
			this.SetPosition(panel, i);
			this.panels.Add(panel);
		}
	}
	
	private void SetPosition(GameObject panelObj, int index)
	{
		Vector3 position = this.panelStartPosition;
		position.x = this.GetRandomPanelX(panelObj);
		// Rows step down from y 3.04: row 0 is at 3.04, row 1 at 2.11 and row 2 at 1.18.
		position.y -= index * LockPickingScript.panelPaddingY;
		panelObj.transform.position = position;
	}
	
	private void SetHole(GameObject panelObj, Panel panelData)
	{
		GameObject rightBlock = panelObj.transform.Find("right block").gameObject;
		Vector3 position = rightBlock.transform.position;
		// Moves the right block further right by the panel width plus HoleSize, so a larger
		// HoleSize pushes it further out.
		position.x += this.panelWidth + panelData.HoleSize;
		rightBlock.transform.position = position;
	}
	
	public void OnScreenClick(EventData eventData)
	{
		Singleton<SoundManager>.Instance.PlayClickSound();
		LeanTween.cancel(this.key);
		// Stops the current panel so it stays still while the key drops past it. The tap area is
		// turned off so no second tap lands during the drop.
		LeanTween.cancel(this.panels[this.currentPanel]);
		this.tapArea.GetComponent<BoxCollider2D>().enabled = false;
		// After the 0.1 s drop, the next panel becomes current or the game is won, and then the
		// key starts its idle bob again.
		LeanTween.moveLocalY(this.key, this.key.transform.position.y - this.keyStep, 0.1f).setOnComplete(delegate()
		{
			this.PrepareNextPanel();
			this.StartIdle();
		});
		this.isPlay = false;
	}
	
	public void OnKeyTriggerEnter(HitData hitData)
	{
		// Colliders without a parent can't be panel blocks, so they are ignored.
		if (hitData.Collider.gameObject.transform.parent == null)
		{
			return;
		}
		string name = hitData.Collider.gameObject.transform.parent.name;
		if (name.Contains(this.panelName))
		{
			Singleton<SoundManager>.Instance.PlayKeyFallSound();
			this.StopGame();
			// The reset waits one second so the player can see the failure.
			base.Invoke("ResetGame", 1f);
		}
	}
	
	private void StopGame()
	{
		// Setting isWin to false here cancels a pending PlayWin if the key hits a panel during the
		// short win delay.
		this.isWin = false;
		this.tapArea.GetComponent<BoxCollider2D>().enabled = false;
		LeanTween.cancel(this.key);
	}
	
	private void ResetGame()
	{
		foreach (GameObject panel in this.panels)
		{
			LeanTween.cancel(panel);
		}
		LeanTween.cancel(this.key);
		this.key.transform.position = this.initKeyPosition;
		LeanTween.cancel(this.panels[this.currentPanel]);
		foreach (GameObject panelObj in this.panels)
		{
			Vector3 position = panelObj.transform.position;
			// Each panel gets a new random start x between the start position's x and its right
			// border.
			position.x = this.GetRandomPanelX(panelObj);
			panelObj.transform.position = position;
		}
		this.currentPanel = 0;
		this.MovePanels();
		this.tapArea.GetComponent<BoxCollider2D>().enabled = true;
		this.StartIdle();
	}
	
	private void MovePanels()
	{
		this.tapArea.GetComponent<BoxCollider2D>().enabled = true;
		// Only panels from currentPanel onward are started; on a reset currentPanel is already 0,
		// so all of them move.
		for (int i = this.currentPanel; i < this.panels.Count; i++)
		{
			// The first slide covers the panel's current x, so a panel at x 2 with speed 4 reaches
			// 0 in 0.5 s.
			float time = this.GetTime(i, this.panels[i].transform.position.x);
			Action<object> bounceAction = new Action<object>(this.LoopPanelMove);
			// The panel index is passed to the completion callback so LoopPanelMove knows which
			// panel finished.
			LeanTween.moveLocalX(this.panels[i], 0f, time).setOnComplete(bounceAction, i);
		}
	}
	
	private void LoopPanelMove(object obj)
	{
		int index = (int)obj;
		float rightBorder = this.GetRightBorder(this.panels[index]);
		float time = this.GetTime(index, rightBorder);
		// Goes back and forth between x 0 and the right border forever, at the same speed as the
		// first slide.
		LeanTween.moveLocalX(this.panels[index], rightBorder, time).setLoopPingPong();
	}
	
	private float GetRightBorder(GameObject panel)
	{
		GameObject rightBlock = panel.transform.Find("right block").gameObject;
		// This is how far the panel can travel right. A larger HoleSize moved the right block
		// further right in SetHole, which makes this range shorter.
		return panel.transform.position.x + (this.panelWidth - this.panelSidePaddingX - rightBlock.transform.position.x);
	}
	
	private float GetTime(int index, float distance)
	{
		float speed = this.levelData.GetPanel(index).Speed;
		// Duration is distance divided by the panel's speed in units per second.
		return distance / speed;
	}
	
	private float GetRandomPanelX(GameObject panelObj)
	{
		return UnityEngine.Random.Range(this.panelStartPosition.x, this.GetRightBorder(panelObj));
	}
	
	private void PrepareNextPanel()
	{
		LeanTween.cancel(this.panels[this.currentPanel]);
		// Passing the last panel wins; otherwise the next panel becomes current and taps are
		// allowed again.
		if (this.currentPanel == this.panels.Count - 1)
		{
			this.StopGame();
			this.isWin = true;
			// The win is delayed 0.1 s and checked again in PlayWin, so a collision in that time
			// can still cancel it.
			base.Invoke("PlayWin", 0.1f);
		}
		else
		{
			this.currentPanel++;
			this.tapArea.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
	
	private void PlayWin()
	{
		if (this.isWin)
		{
			LeanTween.cancel(this.key);
			this.WinGame();
		}
	}
	
	private void StartIdle()
	{
		LeanTween.moveLocalY(this.key, this.key.transform.position.y + 0.05f, 1f).setLoopPingPong();
	}
	
}
/// <summary>
/// Settings for one panel: HoleSize moves the right block in SetHole, and Speed sets how fast the
/// panel moves through GetTime.
/// </summary>
public class Panel
{
	public Panel(float pHoleSize, float pSpeed)
	{
		this.HoleSize = pHoleSize;
		this.Speed = pSpeed;
	}
	
	public float HoleSize;
	public float Speed;
}
