/*
 * Requests a predefined popup by type with an optional description, serialized as JSON with the
 * type as its integer enum value. Deserialize reads PredefinedPopupType without checking that its
 * key exists, so it is always overwritten. Description is set only when its key is present and
 * otherwise keeps its prior value.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public struct ShowPredefinedPopupCommand : uFrame.MVVM.IJSonSerializable
    {
        private PredefinedPopupType _PredefinedPopupType;

        public PredefinedPopupType PredefinedPopupType
        {
            get { return _PredefinedPopupType; }
            set { _PredefinedPopupType = value; }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            {
                jsonObject.Add("PredefinedPopupType", new uFrame.Json.JSONData((int)this.PredefinedPopupType));
            }
            {
                jsonObject.Add("Description", new uFrame.Json.JSONData(this.Description));
            }
            return jsonObject.ToString();
        }

        public void Deserialize(string json)
        {
            uFrame.Json.JSONNode jsonObject = uFrame.Json.JSON.Parse(json);
            this.PredefinedPopupType = (PredefinedPopupType)jsonObject["PredefinedPopupType"].AsInt;

            if (jsonObject["Description"] != null)
            {
                this.Description = jsonObject["Description"].AsString;
            }
        }
    }
}
