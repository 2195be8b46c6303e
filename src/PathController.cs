/*
 * Supplies the arrays of world positions that describe movement over one ramp tile, and places
 * crystal pickups on it. Each getter first runs InitPathsData, which sets up shared state once and
 * reads the starting height from the RampsObjectMover above. It then copies current transform
 * positions into reused arrays, so callers get the same array instance on every call. Height
 * levels are children of heightPathPointsParent, one per level, and their child 1 and child 0
 * serve as the first and last points of a path. Crystals are copied from a pool template and
 * parented to a random spawn point, which is where RemoveCrystal finds them.
 */
using UnityEngine;

public class PathController : MonoBehaviour
{

    private int startHeight;
    public Transform[] startingPathTransforms;
    public Transform[] pathTransforms;

    public Transform heightPathPointsParent;

    [HideInInspector]
    private Vector3[] startingPathPoints;
    private Vector3[] pathPoints;
    private Transform[] startingHeightPoints;
    private Vector3[] currentFallingPathPoints;
    private Vector3[] rampPathPoints;
    private bool pathsInitialized;
    private int localindex;
    private RampsObjectMover rampsObjectmover;

    public float minJumpHeight = 1.6f;
    public float maxJumpHeight = 4f;

    private bool isFirstTimeDescending = true;

    public GameObject crystalsPool;
    private BonusController bonusController;
    private Transform[] bonusSpawnPossiblePoints;

    void InitPathsData()
    {
        // The body runs once; later calls return at once. While the mover still reports its first
        // descent, the last starting point is moved onto child 0 of the starting height level, so
        // the starting path ends on that level.
        if (!pathsInitialized)
        {
            rampsObjectmover = GetComponentInParent<RampsObjectMover>();
            startHeight = rampsObjectmover.CurrentHeightIndex;

            startingPathPoints = new Vector3[startingPathTransforms.Length];
            // Seven slots: six tile points plus the first height point that InitRampPath appends.
            rampPathPoints = new Vector3[7];
            pathPoints = new Vector3[pathTransforms.Length];
            pathsInitialized = true;

            // Keeps the original first and last path transforms, because UpdatePathHeight
            // overwrites those array slots.
            startingHeightPoints = new Transform[2];
            startingHeightPoints[0] = pathTransforms[0];
            startingHeightPoints[1] = pathTransforms[pathTransforms.Length - 1];

            if (rampsObjectmover.IsFirstTimeDescending)
            {
                startingPathTransforms[startingPathTransforms.Length - 1].position = heightPathPointsParent
                    .GetChild(startHeight)
                    .GetChild(0)
                    .position;
            }
        }
    }

    void InitBonusPossibleSpawnPoints()
    {
        // Slot 0 is the last child of the last sibling tile. Slots 1 to 6 are child 1 of height
        // levels 0 to 5, so heightPathPointsParent needs at least six children.
        bonusSpawnPossiblePoints = new Transform[7];
        var lastRamp = transform.parent.GetChild(transform.parent.childCount - 1);

        bonusSpawnPossiblePoints[0] = lastRamp.GetChild(lastRamp.childCount - 1);
        int rampsI = 1;
        int pHeightI = 0;

        while (rampsI < bonusSpawnPossiblePoints.Length)
        {
            bonusSpawnPossiblePoints[rampsI] = heightPathPointsParent.GetChild(pHeightI).GetChild(1);
            rampsI++;
            pHeightI++;
        }
    }

    void InitRampPath()
    {
        // Reads pathTransforms[1] to [6], so a tile needs at least seven path transforms. The
        // falling path is the first four positions.
        for (int i = 1; i <= 6; i++)
        {
            rampPathPoints[i - 1] = pathTransforms[i].position;
        }
        rampPathPoints[rampPathPoints.Length - 1] = startingHeightPoints[0].position;

        currentFallingPathPoints = new Vector3[4];
        for (int i = 0; i < currentFallingPathPoints.Length; i++)
        {
            currentFallingPathPoints[i] = pathTransforms[i].position;
        }
    }

    public Vector3[] GetRampPath(int index)
    {
        InitPathsData();
        InitRampPath();
        return rampPathPoints;
    }

    public Vector3[] GetStartingPath()
    {
        InitPathsData();
        for (int i = 0; i < startingPathTransforms.Length; i++)
        {
            startingPathPoints[i] = startingPathTransforms[i].position;
        }
        return startingPathPoints;
    }

    public Vector3[] GetFallingPath(int index)
    {
        InitPathsData();
        InitRampPath();
        return currentFallingPathPoints;
    }

    public Vector3[] GetUpdatedPath(bool leftToRight)
    {
        InitPathsData();
        if (leftToRight)
        {
            for (int i = 0; i < pathTransforms.Length; i++)
            {
                pathPoints[i] = pathTransforms[i].position;
            }
        }
        else
        {
            // Fills the array back to front, e.g. with 5 points transform 0 lands in slot 4 and
            // transform 4 in slot 0.
            for (int i = 0; i < pathTransforms.Length; i++)
            {
                pathPoints[pathPoints.Length - i - 1] = pathTransforms[i].position;
            }
        }

        return pathPoints;
    }

    public Vector3[] GetUpdatetPath(int currentIndex, int nextHeightIndex)
    {
        InitPathsData();
        for (int i = 0; i < pathTransforms.Length; i++)
        {
            pathPoints[i] = pathTransforms[i].position;
        }

        // On the first descent the stored start height replaces currentIndex. The flag on the
        // mover is then cleared, so later calls on any tile use currentIndex.
        int indexToUse = rampsObjectmover.IsFirstTimeDescending ? startHeight : currentIndex;
        rampsObjectmover.IsFirstTimeDescending = false;
        pathPoints[0] = heightPathPointsParent.GetChild(indexToUse).GetChild(1).position;
        pathPoints[pathTransforms.Length - 1] = heightPathPointsParent.GetChild(nextHeightIndex).GetChild(0).position;
        return pathPoints;
    }

    public void UpdatePathHeight(int index, bool goingRight)
    {
        // An index at or past the last height level leaves the path unchanged, so the top level
        // never becomes an endpoint here.
        if (index >= heightPathPointsParent.childCount - 1)
        {
            return;
        }
        if (index < 0)
        {
            // A negative index restores only one original endpoint: the first point when going
            // right, otherwise the last.
            if (goingRight)
            {
                pathTransforms[0] = startingHeightPoints[0];
            }
            else
            {
                pathTransforms[pathTransforms.Length - 1] = startingHeightPoints[1];
            }
        }
        else
        {
            pathTransforms[0] = heightPathPointsParent.GetChild(index).GetChild(1);
            pathTransforms[pathTransforms.Length - 1] = heightPathPointsParent.GetChild(index).GetChild(0);
        }
    }

    public void GenerateCrystal()
    {
        //choose if generate or not
        int bonus = Random.Range(0, 2);
        // Random.Range(0, 2) returns 0 or 1, so about half the calls go on. Tiles whose ramp's
        // parent is the first sibling never get a crystal.
        if (bonus != 1 || transform.parent.parent.GetSiblingIndex() == 0)
        {
            return;
        }
        // The pool lookup and the spawn points are set up on the first crystal.
        if (bonusController == null)
        {
            bonusController = crystalsPool.GetComponent<BonusController>();
            InitBonusPossibleSpawnPoints();
        }

        Transform bonusTransform = bonusController.GetAvailableBonus();
        if (bonusTransform != null)
        {

            Transform spawnPoint = bonusSpawnPossiblePoints[Random.Range(0, bonusSpawnPossiblePoints.Length)];
            var spawnedBonus = Instantiate(
                             bonusTransform.gameObject,
                             spawnPoint.position,
                             Quaternion.Euler(0, 90, 0));
            if (spawnedBonus != null)
            {
                // Parenting to the spawn point is what lets RemoveCrystal find the crystal as that
                // point's child 0.
                spawnedBonus.transform.SetParent(spawnPoint);
            }
        }
    }

    public void RemoveCrystal()
    {
        // Before any crystal has been generated the spawn points are unset and nothing is removed.
        // Only one child per point is destroyed on each call.
        if (bonusSpawnPossiblePoints != null)
        {
            for (int i = 0; i < bonusSpawnPossiblePoints.Length; i++)
            {
                if (bonusSpawnPossiblePoints[i] != null && bonusSpawnPossiblePoints[i].childCount > 0)
                {
                    Destroy(bonusSpawnPossiblePoints[i].GetChild(0).gameObject);
                }
            }
        }
    }
}
