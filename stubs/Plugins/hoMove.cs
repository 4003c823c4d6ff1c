// Stand-in for hoMove, the waypoint-path mover of a path plug-in: moves its object from waypoint
// to waypoint at its speed, round and round, until paused.
using UnityEngine;

public class hoMove : MonoBehaviour
{
    public Vector3[] waypoints = new Vector3[0];
    public float speed = 1;
    int next;
    bool paused;

    void Update()
    {
        if (paused || waypoints.Length == 0) return;
        transform.position = Vector3.MoveTowards(transform.position, waypoints[next], speed * Time.deltaTime);
        if (transform.position == waypoints[next]) next = (next + 1) % waypoints.Length;
    }

    public void Pause() { paused = true; }

    public void Resume() { paused = false; }
}
