/*
 * Advances to a new quest date with a timed screen transition. It publishes the parsed date,
 * filters the camera to black over 1.5 seconds, shows the time message for 4 seconds, then filters
 * back to gray over 1.5 seconds. The waits add up to 7 seconds before Stop.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;
using System;
using System.Globalization;
using System.Collections;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandChangeTime : MMSequencerCommand
    {
        public IEnumerator Start()
        {
            string nextQuestDateString = GetParameter(0);
            // The date is parsed with the invariant culture, so its format does not depend on
            // device settings; an unparsable string throws FormatException before any filter
            // starts.
            Publish(new SetNextQuestDateCommand()
            {
                NextQuestDateTime = Convert.ToDateTime(nextQuestDateString, CultureInfo.InvariantCulture)
            });

            CameraFilterCommand comm = new CameraFilterCommand();
            comm.Color = Color.black;
            comm.Duration = 1.5f;
            Publish<CameraFilterCommand>(comm);

            yield return new WaitForSeconds(1.5f);

            Publish(new StartShowTimeMessageCommand());

            yield return new WaitForSeconds(4f);

            comm = new CameraFilterCommand();
            comm.Color = Color.gray;
            comm.Duration = 1.5f;
            Publish(comm);

            yield return new WaitForSeconds(1.5f);

            Stop();
        }
    }
}
