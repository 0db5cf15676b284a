/*
 * Holds message payloads for showing and queueing messages. ShowSystemMessageCommandBase
 * round-trips its Message under the Message key, setting it only when that key is present.
 * EnqueueGameMessageCommand wraps a GameMessageInfo but serializes to an empty JSON object and
 * ignores input. Its message therefore exists only in memory, even though GameMessageInfo has a
 * Serialize of its own.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public class ShowSystemMessageCommandBase : uFrame.MVVM.IJSonSerializable
    {
        private string _Message;

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        /// <summary>
        /// Virtual, so subclasses can extend the JSON.
        /// </summary>
        public virtual string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            {
                jsonObject.Add("Message", new uFrame.Json.JSONData(this.Message));
            }
            return jsonObject.ToString();
        }

        public virtual void Deserialize(string json)
        {
            uFrame.Json.JSONNode jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["Message"] != null)
            {
                this.Message = jsonObject["Message"].AsString;
            }
        }
    }
    public struct EnqueueGameMessageCommand : uFrame.MVVM.IJSonSerializable
    {
        private GameMessageInfo _MessageInfo;

        public GameMessageInfo MessageInfo
        {
            get { return _MessageInfo; }
            set { _MessageInfo = value; }
        }

        public string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            return jsonObject.ToString();
        }

        public void Deserialize(string json)
        {

        }
    }
}
