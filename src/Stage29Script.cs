/*
 * Moves a ball across a fixed graph of 18 stops in response to swipes. A swipe toward a listed
 * neighbour tweens the ball there at a constant speed. Arriving at the last stop hides the ball
 * and then opens the doors.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class Stage29Script : GameView
{
	/// <summary>
	/// One stop on the path. It holds its position and, for each allowed swipe direction, the
	/// ballPoints index of the stop that direction reaches.
	/// </summary>
	private class BallPoint
	{
		public Vector3 position;
		public Dictionary<SwipeData.Direction, int> neighbors;

		public BallPoint(Vector3 pPosition, Dictionary<SwipeData.Direction, int> pNeighbors)
		{
			position = pPosition;
			neighbors = pNeighbors;
		}
	}

	/// <summary>
	/// The ballPoints index where the ball rests or is heading. It starts at stop 0, the leftmost
	/// stop on the top row.
	/// </summary>
	private int currentBallPointIndex = 0;

	private List<BallPoint> ballPoints;

	private GameObject ball;
	private float speed = 5f;
	
	void Awake()
	{
		ball = GameObject.Find("ball");
		
		// Stops are listed row by row from the top. A direction missing from a stop's dictionary
		// means that swipe does nothing there. Links are separate one-way entries: stop 4 leads
		// RIGHT to 6, and 6 leads LEFT back to 4.
		ballPoints = new List<BallPoint>();
		ballPoints.Add(new BallPoint(new Vector3(-1.388f, 2.221f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.RIGHT, 1}, {SwipeData.Direction.DOWN, 14}}));
		ballPoints.Add(new BallPoint(new Vector3(-0.084f, 2.221f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 0}, {SwipeData.Direction.DOWN, 8}}));
		ballPoints.Add(new BallPoint(new Vector3(0.625f, 2.221f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.RIGHT, 3}, {SwipeData.Direction.DOWN, 16}}));
		ballPoints.Add(new BallPoint(new Vector3(1.36f, 2.221f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 2}, {SwipeData.Direction.DOWN, 6}}));
		ballPoints.Add(new BallPoint(new Vector3(-1.388f, 1.534f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.UP, 0}, {SwipeData.Direction.RIGHT, 6}, {SwipeData.Direction.DOWN, 14}}));
		ballPoints.Add(new BallPoint(new Vector3(-0.664f, 1.534f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 4}, {SwipeData.Direction.RIGHT, 6}, {SwipeData.Direction.DOWN, 11}}));
		ballPoints.Add(new BallPoint(new Vector3(1.36f, 1.534f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 4}, {SwipeData.Direction.UP, 3}}));
		ballPoints.Add(new BallPoint(new Vector3(-0.664f, 0.896f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.UP, 5}, {SwipeData.Direction.RIGHT, 9}, {SwipeData.Direction.DOWN, 11}}));
		ballPoints.Add(new BallPoint(new Vector3(-0.084f, 0.896f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 7}, {SwipeData.Direction.UP, 1}, {SwipeData.Direction.RIGHT, 9}}));
		ballPoints.Add(new BallPoint(new Vector3(1.36f, 0.896f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 7}, {SwipeData.Direction.DOWN, 13}}));
		ballPoints.Add(new BallPoint(new Vector3(-1.388f, 0.167f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.UP, 0}, {SwipeData.Direction.RIGHT, 13}, {SwipeData.Direction.DOWN, 14}}));
		ballPoints.Add(new BallPoint(new Vector3(-0.664f, 0.167f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 10}, {SwipeData.Direction.UP, 5}, {SwipeData.Direction.RIGHT, 13}}));
		ballPoints.Add(new BallPoint(new Vector3(-0.084f, 0.167f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 10}, {SwipeData.Direction.RIGHT, 13}, {SwipeData.Direction.DOWN, 15}}));
		ballPoints.Add(new BallPoint(new Vector3(1.36f, 0.167f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 10}, {SwipeData.Direction.UP, 9}}));
		ballPoints.Add(new BallPoint(new Vector3(-1.388f, -0.525f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.UP, 0}, {SwipeData.Direction.RIGHT, 15}}));
		ballPoints.Add(new BallPoint(new Vector3(-0.084f, -0.525f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.LEFT, 14}, {SwipeData.Direction.UP, 12}}));
		ballPoints.Add(new BallPoint(new Vector3(0.625f, -0.525f, 0f), 
			new Dictionary<SwipeData.Direction, int>{{SwipeData.Direction.UP, 2    }, {SwipeData.Direction.RIGHT, 17}}));
		// The last stop has no exits, and reaching it ends the puzzle.
		ballPoints.Add(new BallPoint(new Vector3(1.36f, -0.525f, 0f), 
			new Dictionary<SwipeData.Direction, int>()));
    
	}
	
	public void OnBallSwipe(SwipeData swipeData)
	{
		// Swipes without a route from the current stop are ignored.
		if (ballPoints[currentBallPointIndex].neighbors.ContainsKey(swipeData.direction))
		{
			// The ball's collider is off for the whole move and turned back on when the tween
			// completes.
			ball.GetComponent<BoxCollider2D>().enabled = false;

			int nextBallPointIndex = ballPoints[currentBallPointIndex].neighbors[swipeData.direction];
			Vector3 ballPointPos = ballPoints[nextBallPointIndex].position;
			float dist = Vector3.Distance(ball.transform.position, ballPointPos);
			// Duration is distance over speed 5. From stop 0 to stop 1 the distance is 1.304, so
			// the move takes about 0.26 s.
			float dt = dist / speed;

			// The index is updated before the tween starts, so the completion check sees the
			// destination.
			currentBallPointIndex = nextBallPointIndex;

			LeanTween.moveLocal(ball, ballPointPos, dt).setOnComplete(() =>
				{
					ball.GetComponent<BoxCollider2D>().enabled = true;

					// Count - 1 is 17, the exit stop.
					if (currentBallPointIndex == ballPoints.Count - 1)
					{
						pushBall();
					}
				});

			Singleton<SoundManager>.Instance.PlayClickSound();


		}
	}
	
	private void pushBall()
	{
		// The doors open only after the hide tween completes.
		LeanTween.hide(ball).setOnComplete(() => OpenDoors());
		Singleton<SoundManager>.Instance.PlaySuccessSound();
	}
    
    public override void PassLevel()
	{
        // Passing the level also hides the ball.
        LeanTween.hide(ball);
        base.PassLevel();
    }
}
