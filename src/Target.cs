using UnityEngine;

/// <summary>
/// The target's stand, parent of its face. Mode 0 stands still, 1 moves up and down and 2 from side
/// to side, range units either way; speed sets how fast.
/// </summary>
public class Target : MonoBehaviour
{
    public int mode;
    public float speed;
    public float radius = 1f;
    public float range = 0.8f;

    private Vector3 startPosition;
    private float phase;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        phase += speed * 10f * Time.deltaTime;
        float offset = Mathf.Sin(phase) * range;
        transform.position = startPosition + (mode == 1 ? new Vector3(0f, offset, 0f) : mode == 2 ? new Vector3(0f, 0f, offset) : Vector3.zero);
    }

    public void SetTargetMode(int targetMode)
    {
        mode = targetMode;
    }

    public void SetTargetSpeed(float targetSpeed)
    {
        speed = targetSpeed;
    }
}
