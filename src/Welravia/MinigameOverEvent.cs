using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Event carrying one string, the minigame message key, as JSON.
    /// </summary>
    public struct MinigameOverEvent : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _MinigameMessageKey;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string MinigameMessageKey { get { return _MinigameMessageKey; } set { _MinigameMessageKey = value; } }

        //********************************************************************//
        //functions
        //********************************************************************//

        /// <summary>
        /// Serializes all the properties inside this Event
        /// </summary>
        /// <returns>The serialize.</returns>
        public string Serialize()
        {
            var jsonObject = new uFrame.Json.JSONClass();
            //Field
            jsonObject.Add("MinigameMessageKey", new uFrame.Json.JSONData(MinigameMessageKey));
            // The output has the single key "MinigameMessageKey".
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the MinigameOverEvent.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // Expects JSON in the shape Serialize writes.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["MinigameMessageKey"] != null)
            {
                this.MinigameMessageKey = jsonObject["MinigameMessageKey"].AsString;
            }
        }
    }
}
