using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animation callback that clears all score texts under this object.
/// </summary>
public class ScoresAnimCallback : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void HideScores()
	{
		Text[] texts = GetComponentsInChildren<Text>();
		foreach (Text text in texts)
		{
			text.text = string.Empty;
		}
	}
}
