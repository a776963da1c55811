// Stand-in for SplineController, the camera-path script: Play() moves its object along the nodes in straight segments.
using UnityEngine;

public class SplineController : MonoBehaviour
{
    public Transform[] nodes;
    public float duration;
    float t = -1;

    public void Play() { t = 0; }

    void Update()
    {
        if (t < 0 || nodes == null || nodes.Length == 0) return;
        t += Time.deltaTime;
        int n = nodes.Length - 1;
        float p = (duration > 0 ? Mathf.Min(t / duration, 1f) : 1f) * n;
        int i = (int)p;
        if (i >= n) { transform.position = nodes[n].position; t = -1; return; }
        transform.position = Vector3.Lerp(nodes[i].position, nodes[i + 1].position, p - i);
    }
}
