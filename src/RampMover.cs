/*
 * Holds the tile step and starting speed for ramp tiles, and hands both to every child Ramp when
 * MoveRamps is called.
 */
using UnityEngine;

public class RampMover : MonoBehaviour
{

    [SerializeField]
    private float startMoveSpeed;
    [SerializeField]
    private float tileStep = 4;

    public float StartMoveSpeed
    {
        get
        {
            return startMoveSpeed;
        }
    }

    public float TileStep
    {
        get
        {
            return tileStep;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void MoveRamps()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Each child needs a Ramp component, and every child gets the same step and speed.
            Ramp child = transform.GetChild(i).GetComponent<Ramp>();
            child.SetMove(true, tileStep, startMoveSpeed);
        }
    }


}
