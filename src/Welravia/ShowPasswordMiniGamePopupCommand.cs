using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// A struct, so each copy has its own fields. Setting a property on a copy leaves the original
    /// unchanged.
    /// </summary>
    public struct ShowPasswordMiniGamePopupCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _hintType;
        private string _gdeKey;
        /// <summary>
        /// A delegate, so it is never written to JSON. After Deserialize it keeps whatever value it
        /// had, null on a fresh struct.
        /// </summary>
        private System.Action _CloseCallback;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string hintType { get { return _hintType; } set { _hintType = value; } }
        public string gdeKey { get { return _gdeKey; } set { _gdeKey = value; } }
        public System.Action CloseCallback { get { return _CloseCallback; } set { _CloseCallback = value; } }

        //********************************************************************//
        //functions
        //********************************************************************//

        /// <summary>
        /// Serializes all the properties inside this Command
        /// </summary>
        /// <returns>The serialize.</returns>
        public string Serialize()
        {
            // Writes only hintType and gdeKey. These keys must match the names read in
            // Deserialize.
            var jsonObject = new uFrame.Json.JSONClass();
            //Field
            jsonObject.Add("hintType", new uFrame.Json.JSONData(hintType));
            jsonObject.Add("gdeKey", new uFrame.Json.JSONData(gdeKey));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the ShowPasswordMiniGamePopupCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // Each key is applied only when present, so absent keys keep the current values.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["hintType"] != null)
            {
                this.hintType = jsonObject["hintType"].AsString;
            }
            if (jsonObject["gdeKey"] != null)
            {
                this.gdeKey = jsonObject["gdeKey"].AsString;
            }
        }
    }
}
