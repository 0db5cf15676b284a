/*
 * Declares no members; all behavior comes from GameMessageUIViewBase.
 */
using UnityEngine;

namespace Welravia
{
    public class GameMessageUIView : GameMessageUIViewBase
    {
    }
}
