// Plain stand-in for Camera Filter Pack (screen effects on a camera): the filter components hold their values
// and their enabled state; no image is filtered; no real service behind it.
using UnityEngine;

public class CameraFilterPack_Blur_Bloom : MonoBehaviour
{
    public float Glow = 0.5f;
}

public class CameraFilterPack_Color_Sepia : MonoBehaviour
{
}

public class CameraFilterPack_Colors_Adjust_ColorRGB : MonoBehaviour
{
    public float Brightness = 1f;
}
