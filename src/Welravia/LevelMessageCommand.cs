/*
 * Command carrying a message string, serialized as a JSON object with a single Message key.
 * Deserialize assigns Message only when that key is present, so input lacking it keeps the prior
 * text.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public struct LevelMessageCommand : uFrame.MVVM.IJSonSerializable
    {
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
                jsonObject.Add("Message", new uFrame.Json.JSONData(this.Message));
            }
            return jsonObject.ToString();
        }

        public void Deserialize(string json)
        {
            uFrame.Json.JSONNode jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["Message"] != null)
            {
                this.Message = jsonObject["Message"].AsString;
            }
        }
    }
}
