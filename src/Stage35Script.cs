/*
 * Removing both lamps turns on the neon background, hides the door and sets the code tab's code.
 * After that, completing the code lowers the wires by one unit instead of running the base
 * completion.
 */
using UnityEngine;

public class Stage35Script : CodeGameView {
	public GameObject NeonStageBack, NeonLamp, Wires;
	int lampsRemoved;
	static int LampsCount = 2;
	
	public void OnLampClick(EventData data) {
		if (NeonLamp == null) return;
		
		data.EventObject.SetActive(false);
		lampsRemoved ++;
		if (lampsRemoved >= LampsCount) {
			SwitchToNeon();
			Singleton<SoundManager>.Instance.PlaySuccessSound();
		}
		Singleton<SoundManager>.Instance.PlayClickSound();
	}
	
	void SwitchToNeon() {
		NeonStageBack.SetActive(true);
		Door.SetActive(false);
		GetCodeTab().SetCode("71863");
	}
	
	protected override void OnCodeTabCompleted() {
		if (NeonStageBack.activeSelf){
			LeanTween.moveY(Wires, Wires.transform.position.y - 1, .5f);
		}else {
			base.OnCodeTabCompleted();
		}
	}
}
