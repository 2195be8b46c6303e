/*
 * Moves the ramp container forward like ObjectMover and recycles the rearmost ramp to the front.
 * The active platform on a recycled ramp is picked by weighted random chances that depend on the
 * current height level. Each ramp has several platform slots: a slot's child 1 is the platform
 * that is switched on and off, and its child 0 carries the PathController. GetActivePathController
 * walks the ramps in circular order and keeps the previous position so ResetPathControllerCounter
 * can step back. Height starts at the serialized index and rises by one per UpdateHeightIndex
 * call, up to the slot count of the first ramp.
 */
using UnityEngine;
using System.Collections.Generic;

public class RampsObjectMover : ObjectMover
{
    private int currentRampsIndex;
    [SerializeField]
    private int currentHeightIndex;
    private int previousHeightIndex;
    private bool shouldUpdateHeightIndex;
    [SerializeField]
    private Transform cameraTransform;
    [SerializeField]
    private RampsRandomChances[] randomChances;
    private float repeatPlatformsCounter;
    private int previousPlatformsCounter;
    private int lastRandom;
    private Dictionary<RandomValue, int> randomChancesList;
    private int pathControllerCounter;
    private int maxHeightCount;
    [SerializeField]
    float leftBorderToChangeParallax = -1.5f;
    private bool isFirstJump = true;
    private bool isFirstTimeDescending = true;

    [SerializeField]
    private float repeatPlatformsCount = 2;

    public bool ShouldUpdateHeightIndex
    {
        get
        {
            return shouldUpdateHeightIndex;
        }
        set
        {
            shouldUpdateHeightIndex = value;
        }
    }
    public int CurrentRampsIndex
    {
        get
        {
            return currentRampsIndex;
        }

        set
        {
            currentRampsIndex = value;
        }
    }

    public int CurrentHeightIndex
    {
        get
        {
            return currentHeightIndex;
        }

        set
        {
            currentHeightIndex = value;
        }
    }

    public bool IsFirstTimeDescending
    {
        get
        {
            return isFirstTimeDescending;
        }

        set
        {
            isFirstTimeDescending = value;
        }
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        cameraTransform = Camera.main.transform;
        maxHeightCount = transform.GetChild(0).childCount;

        randomChancesList = new Dictionary<RandomValue, int>();
        // The seeded table has a single entry, so the first draw returns currentHeightIndex. The
        // full per-slot table is loaded only when UpdateHeightIndex raises the height.
        randomChancesList.Add(new RandomValue(currentHeightIndex), randomChances[currentHeightIndex].chances[0]);
        lastRandom = WeightedRandomizer.From<RandomValue>(randomChancesList)
                                       .TakeOne()
                                       .RandomVal;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.MoveObject();
    }

    public override void UpdateMoveDelta()
    {
        base.UpdateMoveDelta();
        OnChangeRampsParallax();
        // Wraps to 0 after the last ramp, e.g. with 4 ramps, index 3 becomes 0.
        currentRampsIndex = currentRampsIndex == transform.childCount - 1 ? 0 : currentRampsIndex + 1;
    }

    public void OnChangeRampsParallax()
    {
        // Recycling is skipped until a call finds pathControllerCounter at 2. That call also
        // returns without recycling, and recycling begins on the next call.
        if (isFirstJump)
        {
            if (pathControllerCounter == 2)
            {
                isFirstJump = false;
            }
            return;
        }
        float minZ = 999;
        Transform min = null;
        // Finds the ramp with the lowest world z. Because of <=, a tie goes to the later child.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).position.z <= minZ)
            {
                minZ = transform.GetChild(i).position.z;
                min = transform.GetChild(i);
            }
        }

        // Moves that ramp one full loop ahead, childCount times tileStep, e.g. 5 ramps with step 4
        // shift it 20 units. Its platforms are then rebuilt.
        min.localPosition = new Vector3(min.localPosition.x, min.localPosition.y, min.localPosition.z + transform.childCount * tileStep);
        RandomizePlatforms(min);
    }

    public void UpdateHeights(int rampNumber, int perfectCounter, bool goingRight)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                // Passes perfectCounter as the height index to the PathController of each slot on
                // ramp rampNumber.
                transform.GetChild(rampNumber).GetChild(j).GetChild(0).GetComponent<PathController>()
                         .UpdatePathHeight(perfectCounter, goingRight);
            }
        }
    }

    public void ResetPathControllerCounter()
    {
        pathControllerCounter = previousPlatformsCounter;
    }

    public PathController GetActivePathController()
    {
        PathController pathController = null;
        Transform activeChild = null;
        // Takes the first slot whose platform child is active.
        for (int i = 0; i < transform.GetChild(pathControllerCounter).childCount; i++)
        {
            if (transform.GetChild(pathControllerCounter).GetChild(i).GetChild(1).gameObject.activeSelf)
            {
                activeChild = transform.GetChild(pathControllerCounter).GetChild(i);
                break;
            }
        }
        pathController = activeChild.GetChild(0).GetComponent<PathController>();

        // The counter advances in a circle. previousPlatformsCounter keeps the index just used, so
        // ResetPathControllerCounter can return to it.
        previousPlatformsCounter = pathControllerCounter;
        pathControllerCounter++;
        if (pathControllerCounter == transform.childCount)
        {
            pathControllerCounter = 0;
        }

        return pathController;
    }

    private void RandomizePlatforms(Transform ramp)
    {
        // Switches off every platform and clears its crystals before one slot is switched back on.
        for (int i = 0; i < ramp.childCount; i++)
        {
            ramp.GetChild(i).GetChild(1).gameObject.SetActive(false);
            ramp.GetChild(i).GetChild(0).GetComponent<PathController>().RemoveCrystal();
        }

        // A new slot is drawn only when the repeat counter is 0, so each draw is reused for
        // repeatPlatformsCount recycled ramps. With a count of 2, the draw changes on every second
        // ramp.
        if (repeatPlatformsCounter == 0)
        {
            lastRandom = WeightedRandomizer.From<RandomValue>(randomChancesList).TakeOne().RandomVal;
        }
        repeatPlatformsCounter++;
        if (repeatPlatformsCounter == repeatPlatformsCount)
        {
            repeatPlatformsCounter = 0;
        }
        // lastRandom has to be a valid slot index on this ramp.
        ramp.GetChild(lastRandom).GetChild(1).gameObject.SetActive(true);
        ramp.GetChild(lastRandom).GetChild(0).GetComponent<PathController>().GenerateCrystal();
    }


    public void UpdateHeightIndex()
    {
        int prevIndex = currentHeightIndex;
        // Rises by one and stops at maxHeightCount - 1, e.g. 5 slots cap it at 4. At the cap
        // nothing changes and the table is kept.
        currentHeightIndex = currentHeightIndex < maxHeightCount - 1 ? currentHeightIndex + 1 : maxHeightCount - 1;
        if (prevIndex != currentHeightIndex)
        {
            randomChancesList.Clear();
            // Rebuilds the table with one entry per chance value, keyed by slot index, so later
            // draws return slot indexes weighted by these chances.
            for (int i = 0; i < randomChances[currentHeightIndex].chances.Length; i++)
            {
                randomChancesList.Add(new RandomValue(i), randomChances[currentHeightIndex].chances[i]);
            }
        }
    }

    public void GenerateCrystals()
    {
        // Only slots with an active platform are offered a crystal, and GenerateCrystal itself
        // decides at random whether to place one.
        for (int i = 0; i < transform.childCount; i++)
        {
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                GameObject tile = transform.GetChild(i).GetChild(j).GetChild(1).gameObject;
                if (tile.activeSelf)
                {
                    tile.transform.parent.GetChild(0).GetComponent<PathController>().GenerateCrystal();
                }
            }
        }
    }

    public void EnableDeathCollider()
    {
        // Enables the first MeshCollider found under each platform child across all ramps.
        for (int i = 0; i < transform.childCount; i++)
        {
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                transform.GetChild(i).GetChild(j).GetChild(1).GetComponentInChildren<MeshCollider>().enabled = true;
            }
        }
    }
}
