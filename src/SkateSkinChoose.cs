/*
 * Hides every child skin, then shows the one at SavesManager's CurrentSkateIndex; that index must
 * be below the child count.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkateSkinChoose : MonoBehaviour {


	// Use this for initialization
	void Start () {
        SetStartSkate();
	}
	
	public void SetStartSkate()
    {
        int index = SavesManager.Instance.CurrentSkateIndex;
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
        transform.GetChild(index).gameObject.SetActive(true);
    }
}
