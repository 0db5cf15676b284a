/*
 * Publishes a SetNextQuestDateCommand with the first parameter parsed as a date, and stops at
 * once.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;
using System;
using System.Globalization;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetNextQuestDate : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("SetNextQuestDate");
            string nextQuestDateString = GetParameter(0);
            Debug.Log("nextQuestDateString : " + nextQuestDateString);

            // Parsing uses the invariant culture; an unparsable string throws before anything is
            // published.
            Publish(new SetNextQuestDateCommand()
            {
                NextQuestDateTime = Convert.ToDateTime(nextQuestDateString, CultureInfo.InvariantCulture)
            });
            Stop();
        }
    }
}
