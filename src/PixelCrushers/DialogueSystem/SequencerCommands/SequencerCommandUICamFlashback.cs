/*
 * Publishes UIFlashbackCommand with Enable taken from parameter 0 (default false). Stop is passed
 * as EndCallback, so the command runs until a subscriber invokes it.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine.Events;
using uFrame.Kernel;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	public class SequencerCommandUICamFlashback : SequencerCommand
	{
		public void Start()
		{
			bool endFlashback = GetParameterAsBool (0, false);
			uFrameKernel.EventAggregator.Publish(new UIFlashbackCommand { Enable = endFlashback, EndCallback = Stop});
		}
	}
}
