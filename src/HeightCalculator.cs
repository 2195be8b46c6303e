using UnityEngine;

/// <summary>
/// Lays out the height levels under the paths' heightPathPointsParent, evenly from minJumpHeight to
/// maxJumpHeight, before any path is read.
/// </summary>
public class HeightCalculator : MonoBehaviour
{
    [SerializeField]
    private PathController pathController;

    public void CalculateRampsHeight()
    {
        Transform levels = pathController.heightPathPointsParent;
        for (int i = 0; i < levels.childCount; i++)
        {
            float height = pathController.minJumpHeight + (pathController.maxJumpHeight - pathController.minJumpHeight) * i / (levels.childCount - 1);
            Transform level = levels.GetChild(i);
            level.position = new Vector3(level.position.x, height, level.position.z);
        }
    }
}
