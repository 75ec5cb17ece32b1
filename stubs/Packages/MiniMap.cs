// Stand-in for the minimap package: only the members the game's scripts call.
using UnityEngine;

/// <summary>
/// The minimap: the transform it follows and whether it is shown full size.
/// </summary>
public class bl_MiniMap : MonoBehaviour
{
    public Transform m_Target;
    /// <summary>True after ChangeMapSize(true), false after ChangeMapSize(false).</summary>
    public bool isFullScreen;

    public void ChangeMapSize(bool fullScreen)
    {
        isFullScreen = fullScreen;
    }
}

/// <summary>
/// An object marked on the minimap.
/// </summary>
public class bl_MiniMapItem : MonoBehaviour
{
    /// <summary>Whether the item's icon shows on the map.</summary>
    public bool isIconVisible = true;

    public void HideItem()
    {
        isIconVisible = false;
    }

    public void ShowItem()
    {
        isIconVisible = true;
    }
}

/// <summary>
/// Orbit camera: its target and the range of its distance.
/// </summary>
public class bl_CameraOrbit : MonoBehaviour
{
    public Transform Target;
    /// <summary>Smallest (x) and largest (y) distance from the target.</summary>
    public Vector2 DistanceClamp;
}
