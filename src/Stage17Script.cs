/*
 * Tilt puzzle: the device's X acceleration pushes the cart every physics step. After the torch
 * lights the cart, holding the cart within 0.45 of x = -0.082 slowly raises the alpha of the
 * stick's fire. Full opacity opens the doors, freezes the cart and hides the stick.
 */
using UnityEngine;

public class Stage17Script : GameView
{
	GameObject stickFire;
	GameObject cart;
	bool isFlameSet = false;
	private float alphaStep = 0.1f;
	private float forceSpeed = 10;
	private float cartPositionX = -0.082f;
	private float eps = 0.45f;

	private void Awake ()
	{
		cart = GameObject.Find ("cart");
		stickFire = GameObject.Find ("Stick Fire");
	}

	private void FixedUpdate ()
	{
		cart.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Input.acceleration.x * forceSpeed, 0f));
		if (cart.transform.position.x.InRangeOf (cartPositionX, eps) && !isDoorOpened && isFlameSet) {
			Color color = stickFire.GetComponent<SpriteRenderer> ().color;
			// Alpha rises by 0.1 per second in range, so from 0 it takes about ten seconds.
			// Leaving the range pauses the rise but keeps progress.
			color.a += Time.deltaTime * alphaStep;
			if (color.a >= 1f) {
				OpenDoors ();
				isDoorOpened = true;
			}
			stickFire.GetComponent<SpriteRenderer> ().color = color;
		}
	}

	public void OnTorchClick (EventData eventData)
	{
		Inventory.AddItem (eventData.EventObject);
		GameObject flame = eventData.EventObject.transform.Find ("Torch Fire").gameObject;
		// Zeroes the flame's particle size so it vanishes at once, then destroys it 0.3 seconds
		// later.
		flame.GetComponent<ParticleSystem> ().startSize = 0;
		Destroy (flame, 0.3f);
	}

	public void OnCartClick (EventData eventData)
	{
		if (Inventory.SelectedItemIs ("torch")) {
			isFlameSet = true;
			Inventory.RemoveSelectedItem ();
			GameObject cartFire = GameObject.Find ("Cart Fire");
			// Raising these particle limits is what makes the cart fire and smoke appear.
			cartFire.GetComponent<ParticleSystem> ().maxParticles = 100;

			GameObject smoke = GameObject.Find ("Smoke");
			smoke.GetComponent<ParticleSystem> ().maxParticles = 1000;
			SoundManager.Instance.PlaySuccessSound ();
		}
	}

	public override void OpenDoors ()
	{
		base.OpenDoors ();
		cart.GetComponent<Rigidbody2D> ().isKinematic = true;
		LeanTween.hide (stickFire);
		LeanTween.hide (GameObject.Find ("stick"));
	}
}
