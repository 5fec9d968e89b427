/*
 * Fortune wheel tutorial. The first phase points at the spin button until the wheel is spinning.
 * The second limits touches to the reward popup's consume button and registers two handlers: one
 * moves the storyline to its final wheel-map phase when the spin ends, and the other loads the map
 * scene when the reward is consumed.
 */
using UnityEngine;
using System.Collections;

public class WheelInnerTutorial : TutorialController
{
	private FortuneWheel wheel;
	private FortuneWheelSpinButton spinButton;
	private FortuneWheelRewardPopup rewardPopup;

	protected override void InitTutorial ()
	{
		DeclarePhases (new TutorialPhase(Phase1), new TutorialPhase(Phase2));
		FortuneWheelView view = BaseView as FortuneWheelView;
		wheel = view.Wheel;
		spinButton = view.SpinButton;
		rewardPopup = view.RewardPopup;
	}

	IEnumerator Phase1 ()
	{
		ShowPointer(-0.05f, -2.22f);
		SetTouchableObject (spinButton.ReadyView);
		while (!wheel.IsSpinning) {
			yield return new WaitForSeconds(0.05f);
		}
		NextTutorialPhase ();
	}

	IEnumerator Phase2 ()
	{
		SetTouchableObject (rewardPopup.transform.Find ("Content/ConsumeBtn").gameObject);
		wheel.OnSpinFinished+=(reward)=>{
			GameEngine.Instance.StoryLinePhase = StoryLine.WheelMapFinal;
		};
		rewardPopup.OnConsumeAction += () => {
			SceneManager.Instance.Load ("MapScene");
		};
		// The phase ends at once; the handlers registered above carry the rest.
		yield break;
	}
}
