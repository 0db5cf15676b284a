using UnityEngine;
using PixelCrushers.DialogueSystem.SequencerCommands;
using LinqTools;

namespace Welravia
{
    public class ShowIllustCommand : ShowIllustCommandBase
    {
    }
}
