using UnityEngine;

/// <summary>
/// The bow. While the match is in play, a drag aims it, scaled by the saved sensitivity, and the
/// release shoots the current arrow; with no drag it aims at the target's centre.
/// </summary>
public class Shooter : MonoBehaviour
{
    public Arrow currentArrow;
    public bool isAimExtended;
    public Transform target;
    public Transform aimGuide;
    // World units on the target's face for each pixel dragged.
    public float unitsPerPixel = 0.01f;

    private Vector3 dragStart;
    private Vector3 aim;

    void Update()
    {
        if (!GameController.data.isPlaying || currentArrow.isShot)
            return;
        if (Input.GetMouseButtonDown(0))
            dragStart = Input.mousePosition;
        if (Input.GetMouseButton(0))
        {
            aim = (Input.mousePosition - dragStart) * (unitsPerPixel * IO.data.sensivity);
            UpdateAim();
        }
        if (Input.GetMouseButtonUp(0))
        {
            currentArrow.Shoot(target.position + new Vector3(0f, aim.y, aim.x), target);
            aim = Vector3.zero;
        }
    }

    /// <summary>
    /// Moves the bow to position and puts a new arrow on it. The arrow's first child holds the hit
    /// point, and the hit point holds the tip.
    /// </summary>
    public void SpawnArrow(Vector3 position, float lifeTime = 0f)
    {
        transform.position = position;
        GameObject arrow = new GameObject("Arrow");
        arrow.transform.position = position;
        Transform parent = arrow.transform;
        foreach (string part in new[] { "Body", "HitPoint", "Tip" })
        {
            Transform child = new GameObject(part).transform;
            child.parent = parent;
            child.localPosition = Vector3.zero;
            parent = child;
        }
        currentArrow = arrow.AddComponent<Arrow>();
        currentArrow.lifeTime = lifeTime;
    }

    /// <summary>
    /// The aim guide points where the arrow goes; the aim bonus makes it twice as long.
    /// </summary>
    public void UpdateAim()
    {
        aimGuide.localScale = Vector3.one * (isAimExtended ? 2f : 1f);
        aimGuide.position = target.position + new Vector3(0f, aim.y, aim.x);
    }
}
