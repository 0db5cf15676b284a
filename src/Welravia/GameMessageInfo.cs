/*
 * Carries one game message (its type, whether it is direct, and its text) and converts it to and
 * from a JSON object keyed MessageType, IsDirectMessage and Message. The type travels as its
 * integer enum value, so reordering GameMessageType members changes what stored JSON means.
 */
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;

namespace Welravia
{
    public struct GameMessageInfo : uFrame.MVVM.IJSonSerializable
    {
        private GameMessageType _MessageType;

        public GameMessageType MessageType
        {
            get { return _MessageType; }
            set { _MessageType = value; }
        }

        private bool _IsDirectMessage;

        public bool IsDirectMessage
        {
            get { return _IsDirectMessage; }
            set { _IsDirectMessage = value; }
        }

        private string _Message;

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        public string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            {
                jsonObject.Add("MessageType", new uFrame.Json.JSONData((int)this.MessageType));
            }
            {
                jsonObject.Add("IsDirectMessage", new uFrame.Json.JSONData(this.IsDirectMessage));
            }
            {
                jsonObject.Add("Message", new uFrame.Json.JSONData(this.Message));
            }
            return jsonObject.ToString();
        }

        public void Deserialize(string json)
        {
            uFrame.Json.JSONNode jsonObject = uFrame.Json.JSON.Parse(json);
            // MessageType is read without the presence check the other two keys get, so a missing
            // key still overwrites it with whatever AsInt yields.
            this.MessageType = (GameMessageType)jsonObject["MessageType"].AsInt;

            // An absent key leaves the current value in place, so deserializing a partial object
            // over an existing value overwrites only what the JSON contains.
            if (jsonObject["IsDirectMessage"] != null)
            {
                this.IsDirectMessage = jsonObject["IsDirectMessage"].AsBool;
            }

            if (jsonObject["Message"] != null)
            {
                this.Message = jsonObject["Message"].AsString;
            }
        }
    }
}
