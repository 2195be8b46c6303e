/*
 * Hands out its first child as the template for spawning bonuses.
 */
using UnityEngine;


public class BonusController : MonoBehaviour {

	public Transform GetAvailableBonus(){
		return transform.GetChild (0);
	}

}
