/*
 * Plays a short fly-in effect: on enable it springs from M_start toward M_end, then hides itself
 * after half a second.
 */
using UnityEngine;

public class HeroViewTexiao : MonoBehaviour {

	public Transform M_start;
	public Transform M_end;

	public void OnEnable() {
		if(M_start!=null) {
			
				transform.position = M_start.position;
				SpringPosition.Begin(this.gameObject, M_end.position, 10);
			
		}
		Invoke("Miss",0.5f);
	}

	void Miss() {
		gameObject.SetActive(false);
	}

	public void OnDisable() {
		if(IsInvoking("Miss")){
			CancelInvoke("Miss");
		}
	}
}
