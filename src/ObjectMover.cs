using UnityEngine;

/// <summary>
/// Moves its object back and forth between where it starts and EndPos; the level pauses it while
/// an arrow flies.
/// </summary>
public class ObjectMover : MonoBehaviour {

    public Vector3 EndPos;
    public float Speed = 1;
    private Vector3 startPos;
    private bool toEnd = true, paused;

    void Start () {
        startPos = transform.position;
    }

    void Update () {
        if (paused)
            return;
        Vector3 goal = toEnd ? EndPos : startPos;
        transform.position = Vector3.MoveTowards(transform.position, goal, Speed * Time.deltaTime);
        if (transform.position == goal)
            toEnd = !toEnd;
    }

    public void PauseMoving () {
        paused = true;
    }

    public void ResumeMoving () {
        paused = false;
    }
}
