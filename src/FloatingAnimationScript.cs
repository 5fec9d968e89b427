/*
 * Makes an object bob around its starting local position on a separate sine wave for each axis.
 */
using System;
using UnityEngine;


public class FloatingAnimationScript : MonoBehaviour
{
	public UnityEngine.Vector2 Amplitude = new UnityEngine.Vector2(0.07f, 0.07f);
	public UnityEngine.Vector2 Velocity = new UnityEngine.Vector2(0.3f, 0.3f);
	private UnityEngine.Vector2 initialPosition;
	private UnityEngine.Vector2 newPosition;
	private UnityEngine.Vector2 randomization;
	
	private void Start()
	{
		this.initialPosition = this.transform.localPosition;
		this.newPosition = default(UnityEngine.Vector2);
		// Each axis gets a random phase between 0 and 2π, so floating objects that start together
		// don't move in step.
		this.randomization = new UnityEngine.Vector2(UnityEngine.Random.Range(0f, 6.28318548f), UnityEngine.Random.Range(0f, 6.28318548f));
	}
	
	private void Update()
	{
		this.newPosition.x = this.initialPosition.x + this.Amplitude.x * Mathf.Sin(this.Velocity.x * Time.time + this.randomization.x);
		this.newPosition.y = this.initialPosition.y + this.Amplitude.y * Mathf.Sin(this.Velocity.y * Time.time + this.randomization.y);
		// A Vector2 assigned to localPosition gives z = 0. With amplitude 0.07, the object swings
		// 0.07 either side of its start.
		this.transform.localPosition = this.newPosition;
	}
}
