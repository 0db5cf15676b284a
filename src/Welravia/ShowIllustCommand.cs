/*
 * Concrete show-illustration command; all fields and serialization come from its base.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace Welravia
{
    public class ShowIllustCommand : ShowIllustCommandBase
    {
    }
}
