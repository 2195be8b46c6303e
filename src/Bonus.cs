/*
 * When the player enters this trigger, adds one crystal to the saved total, removes the pickup and
 * plays a short-lived click effect.
 */
using UnityEngine;


public class Bonus : MonoBehaviour {

	public GameObject coinClick;


	void OnTriggerEnter (Collider coll){
		if (coll.gameObject.tag == "Player") {
			
			SavesManager.Instance.TotalCrystalsCount++;
			// Destroy is deferred to the end of the frame, so the effect below still spawns at
			// this position; the effect is destroyed after one second.
			Destroy (this.gameObject);
			GameObject clicks = Instantiate (coinClick,transform.position,Quaternion.identity);
			clicks.GetComponent<AudioSource> ().Play ();
			Destroy (clicks, 1);
		}
		
	}

}
