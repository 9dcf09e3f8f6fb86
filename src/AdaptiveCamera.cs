using UnityEngine;

/// <summary>
/// Places the main camera: at the bow in first person, or following the current arrow in third
/// person. GotoFPV and GotoTPV also set GameController.data.fpvMode.
/// </summary>
public class AdaptiveCamera : MonoBehaviour
{
    public static AdaptiveCamera instance;
    public Shooter shooter;
    public Vector3 fpvOffset = new Vector3(1f, 0.5f, 0f);
    public Vector3 tpvOffset = new Vector3(6f, 2f, 3f);

    private bool followArrow;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (followArrow)
            transform.position = shooter.currentArrow.transform.position + tpvOffset;
    }

    public void GotoFPV()
    {
        GameController.data.fpvMode = true;
        followArrow = false;
        transform.position = shooter.transform.position + fpvOffset;
    }

    public void GotoTPV()
    {
        GameController.data.fpvMode = false;
        CamFocusArrow();
    }

    public void CamFocusArrow()
    {
        followArrow = true;
    }
}
