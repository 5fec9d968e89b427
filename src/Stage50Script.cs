using UnityEngine;

/// <summary>
/// Ball-catching room: each of the four covers must catch the ball once in a row, and a miss clears
/// all catches so far.
/// </summary>
public class Stage50Script : GameView
{
	// public
	public GameObject[] covers;
	public GameObject ball;
	
	// privates vars
	private int currentState = 0;
	private int numberOfStates = 4;
	/// <summary>
	/// One flag per cover, indexed by the button tag; the level is won only when all four are true.
	/// </summary>
	private bool[] caughtBalls = new bool[4];

	// Handles pressed buttons
	public void OnButtonDown (EventData eventData)
	{
		// Hide cover
		covers[int.Parse(eventData.Tag)].SetActive(false);
		
		// Play sound
		SoundManager.Instance.PlayClickSound();
	}

	// Handles canceled buttons
	public void OnButtonUp (EventData eventData)
	{
		// Show cover
		covers[int.Parse(eventData.Tag)].SetActive(true);
	}
	
	
	public void OnBallCollision (CollisionData eventData)
	{
	}
	
	public void OnBallCollisionExit (CollisionData eventData)
	{
	}

	// Resume alpha of ball
	private void ResumeAlpha()
	{
		Color color = ball.GetComponent<SpriteRenderer>().color;
		color.a = 1f;
		ball.GetComponent<SpriteRenderer>().color = color;

		// Enable cover colliders
		foreach (GameObject cover in covers)
			cover.GetComponent<BoxCollider2D>().enabled = true;
	}
	
	
	// Handles ball entering tube
	public void OnBallFell(int coverIndex)
	{
		// Hide ball
		if (covers[coverIndex].activeInHierarchy)
		{
			SoundManager.Instance.PlayFailSound();

			// A miss through a closed cover clears all earlier catches, so the four catches must
			// come without a miss.
			ResetCaughtBalls();

			LeanTween.hide(ball).setOnComplete(()=> {
				//  Change state
				NextState();
				
				// Resume ball alpha
				Color color = ball.GetComponent<SpriteRenderer>().color;
				color.a = 1f;
				ball.GetComponent<SpriteRenderer>().color = color;
			});
		}
		// Move ball down
		else
		{
			ball.GetComponent<Animator>().enabled = false;

			// The Animator is off during the drop so it does not override the tweened position; it
			// is turned back on in the callback.
			LeanTween.moveLocalY(ball, ball.transform.position.y - 1f, 0.3f).setOnComplete(()=> {
				SoundManager.Instance.PlaySuccessSound();

				//  Change state
				ball.GetComponent<Animator>().enabled = true;

				NextState();
				// Marked only after the drop tween ends, so CheckWin sees the catch after the
				// animation.
				caughtBalls[coverIndex] = true;

				CheckWin();
			});
		}
	}
	
	// Update ball state
	private void NextState()
	{
		// Change state
		currentState++;
		// Wraps the ball state through 0..3, e.g. 3 becomes 0.
		currentState %= numberOfStates;

		// Change animation
		ball.GetComponent<Animator>().SetInteger("state", currentState);
	}

	// Resets caught balls array
	private void ResetCaughtBalls()
	{
		for (int i = 0; i < caughtBalls.Length; i++)
			caughtBalls[i] = false;
	}

	// Checks if player completed level
	private void CheckWin()
	{
		foreach (bool caught in caughtBalls)
		{
			if (!caught)
				return;
		}

		OpenDoors();
	}

	// Opens doors
	public override void OpenDoors()
	{
		base.OpenDoors();

		LeanTween.hide(GameObject.Find("tube"));

		// toggle ball processing
		ball.GetComponent<Animator>().enabled = false;
		LeanTween.hide(ball);
		
		// Patch objects are named patch1 to patch4, so the loop is 1-based.
		for (int i = 1; i <= 4; i++)
			LeanTween.hide(GameObject.Find("patch" + i.ToString()));
	}
}
