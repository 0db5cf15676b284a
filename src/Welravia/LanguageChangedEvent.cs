/*
 * Event carrying a language string, serialized as a JSON object with a single Language key.
 * Deserialize assigns Language only when that key is present, so input lacking it leaves the
 * previous value unchanged.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public struct LanguageChangedEvent : uFrame.MVVM.IJSonSerializable
    {
        private string _Language;

        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }

        public string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            {
                jsonObject.Add("Language", new uFrame.Json.JSONData(this.Language));
            }
            return jsonObject.ToString();
        }

        public void Deserialize(string json)
        {
            uFrame.Json.JSONNode jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["Language"] != null)
            {
                this.Language = jsonObject["Language"].AsString;
            }
        }
    }
}
