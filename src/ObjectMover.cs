/*
 * Moves an object toward a target position at moveSpeed units per second each frame.
 * UpdateMoveDelta pushes the target forward along z by moveDelta and fires OnMoveStartAction.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectMover : MonoBehaviour
{

    [SerializeField]
    protected float moveDelta;

    [SerializeField]
    protected float moveSpeed;

    [SerializeField]
    protected float tileStep;

    protected Vector3 nextMovePosition;
    private bool toTheNewPosition;

    public UnityEvent OnMoveStartAction;
    public UnityEvent OnMoveEndAction;


    // Use this for initialization
    public virtual void Start()
    {
        nextMovePosition = transform.position;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        MoveObject();
    }

    protected virtual void MoveObject()
    {
        transform.position = Vector3.MoveTowards(transform.position, nextMovePosition, Time.deltaTime * moveSpeed);
    }

    /// <summary>
    /// Steps are added to the target rather than the current position, so calls made before arrival
    /// stack up: two calls with moveDelta 4 aim 8 units ahead.
    /// </summary>
    public virtual void UpdateMoveDelta()
    {
        nextMovePosition = new Vector3(nextMovePosition.x, nextMovePosition.y, nextMovePosition.z + moveDelta);
        OnMoveStartAction.Invoke();
    }
}
