/*
 * Keeps a crystal count for a HUD text. The count is loaded from the NumOfCrystals pref on enable,
 * increased in memory by OnPickCrystal, and saved only when the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GeneralUI : MonoBehaviourSingleton<GeneralUI>
{
    public Text numOfCrystalsText;
    public int numOfCrystals;

    private void OnEnable()
    {
        numOfCrystals = PlayerPrefs.GetInt("NumOfCrystals", 0);
        UpdateView();
    }

    private void OnDisable()
    {
        PlayerPrefs.SetInt("NumOfCrystals", numOfCrystals);
    }

    public void OnPickCrystal()
    {
        numOfCrystals += 1;
        UpdateView();
    }

    public void UpdateView()
    {
        numOfCrystalsText.text = numOfCrystals.ToString();
    }

}
