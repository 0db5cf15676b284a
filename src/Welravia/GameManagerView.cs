/*
 * Adds nothing to the GameManager view base; all behavior is inherited.
 */
using GameDataEditor;
using UnityEngine;

using UniRx;

namespace Welravia
{
    public class GameManagerView : GameManagerViewBase
    {
	}
}
