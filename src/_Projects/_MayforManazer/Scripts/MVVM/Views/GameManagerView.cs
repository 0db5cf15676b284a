using GameDataEditor;
using Stores;
using UnityEngine;

using UniRx;

namespace Welravia
{
    public class GameManagerView : GameManagerViewBase
    {
	}
}
