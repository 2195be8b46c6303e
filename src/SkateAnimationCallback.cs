using UnityEngine;

public class SkateAnimationCallback : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Meant as an animation event target; it forwards to the SkateMover found on this object or a
    /// parent.
    /// </summary>
    public void StartSkate()
    {
        GetComponentInParent<SkateMover>().StartSkate();
    }
}
