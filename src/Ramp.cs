/*
 * Slides one ramp tile backward along local z by tileStep at a set speed once SetMove is called.
 * It can also jump the tile forward by a whole loop of tiles.
 */
using UnityEngine;

public class Ramp : MonoBehaviour
{

    private bool move;
    private Vector3 newMovePosition;
    private float tileStep;
    private float speed;

    // Use this for initialization
    void Start()
    {
        newMovePosition = transform.localPosition;
    }

    public void SetMove(bool move, float tileStep, float speed)
    {
        this.move = move;
        this.tileStep = tileStep;
        this.speed = speed;
        // The target is one tileStep behind the position at call time, e.g. z 8 with step 4 aims
        // for z 4.
        newMovePosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - tileStep);
    }

    // Update is called once per frame
    void Update()
    {
        MoveTiles();
    }

    private void MoveTiles()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, newMovePosition, Time.deltaTime * speed);
    }

    /// <summary>
    /// Moves the tile childCount steps forward at once and makes that its new target so it does not
    /// slide back, e.g. 5 tiles, step 4 and z -4 give z 16.
    /// </summary>
    public void UpdateNewPositions(int childCount)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + childCount * tileStep);
        newMovePosition = transform.localPosition;
    }
}
