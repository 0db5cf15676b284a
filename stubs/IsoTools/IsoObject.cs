// Plain stand-in for IsoTools' IsoObject (an object placed in isometric coordinates). The game names it without
// a namespace, so it is global here. Nothing is drawn, so no isometric projection is made: the iso position is
// the transform's position (what moves the transform, PolyNav or a tween, moves the iso position too); no real
// service behind it.
using UnityEngine;

public class IsoObject : MonoBehaviour
{
    public Vector3 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
}
