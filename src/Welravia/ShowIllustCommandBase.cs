/*
 * Holds an illustration ID and a dialogue sequencer command reference. Only the ID is written to
 * and read from JSON, under the IllustID key, so the Command reference is lost on a round trip.
 * Deserialize sets the ID only when the key exists. Both methods are virtual, letting subclasses
 * override the format.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace Welravia
{
    public class ShowIllustCommandBase : uFrame.MVVM.IJSonSerializable
    {
        private SequencerCommandShowIllust _Command;

        public SequencerCommandShowIllust Command
        {
            get { return _Command; }
            set { _Command = value; }
        }

        private string _IllustID;

        public string IllustID
        {
            get { return _IllustID; }
            set { _IllustID = value; }
        }

        public virtual string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            {
                jsonObject.Add("IllustID", new uFrame.Json.JSONData(this.IllustID));
            }
            return jsonObject.ToString();
        }

        public virtual void Deserialize(string json)
        {
            uFrame.Json.JSONNode jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["IllustID"] != null)
            {
                this.IllustID = jsonObject["IllustID"].AsString;
            }
        }
    }
}
