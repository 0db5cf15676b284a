/*
 * Root UI controller that inherits all its behaviour and adds none.
 */
using uFrame.MVVM.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using uFrame.MVVM;
using uFrame.Json;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class BaseUIController : BaseUIControllerBase
    {
    }
}
