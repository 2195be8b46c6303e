/*
 * Drains a slider from 1 to 0 each time the object is enabled, then deactivates it. reviveTime is
 * a rate per second, so a value of 0.25 empties the slider in 4 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveProgress : MonoBehaviour
{
    public Slider reviveSlider;
    public float reviveTime;
    private bool reviving;

    private void OnEnable()
    {
        GoReviveProgress();
    }

    private void Update()
    {
        ReviveTimer();
    }

    private void ReviveTimer()
    {
        if(reviving)
        { 
            reviveSlider.value -= Time.deltaTime * reviveTime;
            if (reviveSlider.value <= 0)
            {
                gameObject.SetActive(false);
                reviving = false;
            }
        }
    }

    public void GoReviveProgress()
    {
        reviveSlider.value = 1;
        reviving = true;
    }
}
