/*
 * Picks a random locked skate when enabled, shows its sprite and starts the reveal animation.
 * AnimationEnded then equips and unlocks that skate, charges the first unlock price and closes the
 * parent window. Locked state is read per index from SavesManager keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RewardSkateAnimCallback : MonoBehaviour
{
    public Transform skateArrayObj;
    public SkateSkinChoose skateSkinChoose;

    private int unlockedSkateIndex;

    private string skateInAnimStr = "skatein";
    // Use this for initialization
    void OnEnable()
    {
        GenerateNextSkateIndex();
    }

    private void GenerateNextSkateIndex()
    {
        List<int> list = new List<int>();

        // Indices below 3 are never candidates; every other child of skateArrayObj qualifies while
        // its unlock key reads 0.
        for (int index = 3; index < skateArrayObj.childCount; index++)
        {
            if (SavesManager.Instance.GetKeyUnlocked("skateunlocked_" + index, 0) == 0)
            {
                list.Add(index);
            }
        }

        // With no locked skates left, the flag is set and the animation still runs, leaving
        // unlockedSkateIndex at its earlier value.
        if (list.Count == 0)
        {
            SavesManager.Instance.AllSkatesAreUnlocked = 1;
            GetComponentInParent<Animator>().SetTrigger(skateInAnimStr);
        }
        else
        {
            unlockedSkateIndex = list[Random.Range(0, list.Count)];
            transform.GetChild(1).GetComponent<Image>().sprite = skateArrayObj.GetChild(unlockedSkateIndex).GetChild(0).GetComponent<Image>().sprite;
            GetComponentInParent<Animator>().SetTrigger(skateInAnimStr);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AnimationEnded()
    {
        SavesManager.Instance.CurrentSkateIndex = unlockedSkateIndex;
        skateSkinChoose.SetStartSkate();
        SavesManager.Instance.SetKeyToUnlock("skateunlocked_" + unlockedSkateIndex);
        SavesManager.Instance.TotalCrystalsCount -= GameManager.Instance.firstCharacterUnlockPrice;
        transform.parent.gameObject.SetActive(false);        
    }
}
