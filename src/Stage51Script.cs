/*
 * Five-tube number puzzle. Clicking a tube moves its runner through six slots, and the left and
 * right buttons slide every ball as far as its runner allows. One second after each slide,
 * CheckSum combines the numbers under the five balls. If the result equals the next entry in keys,
 * it lights one lamp, and lighting all four opens the doors.
 */
using UnityEngine;

public class Stage51Script : GameView
{
	// private 
	private GameObject [] runners;
	private GameObject [] balls;
	private GameObject[] lights;
	
	// privates vars
	private int currentState = 0;
	private int numberOfTubes = 5;
	private int numberOfRunnerStates = 6;
	private int[] runnerStates = new int[] {1, 1, 1, 1, 1};
	private float runnerStartX = -0.868f;
	private float runnerStepX = 0.353f;
	private int numberOfBallStates = 5;
	private int[] ballStates = new int[5];
	private float moveSpeed = 0.2f;
	private float ballStartX = -0.685f;
	private float ballStepX = 0.353f;
	private int[,] numbers = new int[,]{ { 1, 3, 5, 7, 9 }, { 9, 7, 6, 5, 4 }, { 4, 5, 6, 7, 8 }, { 2, 4, 6, 5, 3 }, { 2, 3, 4, 5, 6 } };
	private int[] keys = new int[] { 6, 33, 42, 120 };


	void Awake()
	{
		runners = new GameObject[numberOfTubes];

		for (int i = 0; i < numberOfTubes; i++)
			runners[i] = GameObject.Find("runner" + (i+1).ToString());

		balls = new GameObject[numberOfTubes];

		for (int i = 0; i < numberOfTubes; i++)
			balls[i] = GameObject.Find("circle" + (i+1).ToString());

		lights = new GameObject[keys.Length];

		for (int i = 0; i < keys.Length; i++)
			lights[i] = GameObject.Find("light" + (i+1).ToString());
	}
	
	// Moving to the left is clicked
	public void OnLeftButtonClick(EventData eventData)
	{
		// for each ball
		for (int i = 0; i < balls.Length; i++)
		{
			// Change state
			int previousState = ballStates[i];

			// Moving left, a ball stops on its runner's slot if the runner is at or left of it,
			// and otherwise slides to slot 0. For example, with the runner at 2 and the ball at 4,
			// the ball ends at 2.
			if (runnerStates[i] <= ballStates[i])
				ballStates[i] = runnerStates[i];
			else
				ballStates[i] = 0;

			// Update
			float time = (previousState - ballStates[i]) * moveSpeed;
			// Duration grows with distance at 0.2 s per slot, and the distance is never negative
			// here. A ball that does not move gets a zero-length tween.
			LeanTween.moveLocalX(balls[i], ballStartX + ballStates[i] * ballStepX, time);
		}

		// CheckSum is called by name after 1 s, so renaming it breaks this call. The longest
		// slide, 4 slots, takes 0.8 s and finishes before the check runs.
		Invoke("CheckSum", 1);
		SoundManager.Instance.PlayClickSound();
	}
	
	// Moving to the right is clicked
	public void OnRightButtonClick(EventData eventData)
	{
		// for each ball
		for (int i = 0; i < balls.Length; i++)
		{
			// Change state
			int previousState = ballStates[i];

			// Moving right, a ball stops one slot before a runner that is to its right, and
			// otherwise goes to the last slot, 4. For example, runner 3 and ball 0 give ball 2,
			// and runner 0 gives ball 4.
			if (runnerStates[i] > ballStates[i])
				ballStates[i] = runnerStates[i] - 1;
			else
				ballStates[i] = numberOfBallStates - 1;

			// Update
			float time = (ballStates[i] - previousState) * moveSpeed;
			LeanTween.moveLocalX(balls[i], ballStartX + ballStates[i] * ballStepX, time);
		}

		Invoke("CheckSum", 1);
		SoundManager.Instance.PlayClickSound();
	}

	// A tube gets clicked
	public void OnTubeClick(EventData eventData)
	{
		// Change runner state
		int index = int.Parse(eventData.Tag);
		// Runner slots wrap around 0 to 5, so a click at slot 5 returns the runner to 0. All
		// runners start at slot 1.
		runnerStates[index]++;
		runnerStates[index] %= numberOfRunnerStates;

		LeanTween.moveLocalX(runners[index], runnerStartX + runnerStates[index] * runnerStepX, moveSpeed);

		SoundManager.Instance.PlayClickSound();
	}

	// Checks if passed this level
	private void CheckSum()
	{
		// Row r of numbers holds ball r's values, indexed by its slot. With every ball at slot 0,
		// the result is (1 + 9 - 4 + 2) * 2 = 16.
		int result = (numbers[0, ballStates[0]] + numbers[1, ballStates[1]] - numbers[2, ballStates[2]] + numbers[3, ballStates[3]]) * numbers[4, ballStates[4]];

		// Keys must be matched in order. The currentState bound stops any further matching once
		// all four have been found.
		if (currentState < keys.Length && result == keys[currentState])
		{
			LeanTween.alpha(lights[currentState], 1f, 1f);

			currentState++;

			if (currentState == keys.Length)
				OpenDoors();
			else
				SoundManager.Instance.PlaySuccessSound();
		}
	}
	
	// Open doors and hide gameobjects
	public override void OpenDoors()
	{
		base.OpenDoors();
		
		foreach (GameObject ball in balls)
			LeanTween.hide(ball);
		
		foreach (GameObject runner in runners)
			LeanTween.hide(runner);
	}
}
