/*
 * Publishes UIPastSceneFilterCommand with Enable taken from parameter 0 (default false). Stop is
 * passed as EndCallback, so the command runs until a subscriber invokes it.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine.Events;
using uFrame.Kernel;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	public class SequencerCommandUICamPastSceneFilter : SequencerCommand
	{
		public void Start()
		{
			bool enable = GetParameterAsBool (0, false);
			uFrameKernel.EventAggregator.Publish(new UIPastSceneFilterCommand{ Enable = enable, EndCallback = Stop});
		}
	}
}
