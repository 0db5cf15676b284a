using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Event payload with one key, "TargetQuestMainName". The key text must match in Serialize and
    /// Deserialize, or the target quest name is not read back.
    /// </summary>
    public struct TimeShiftEvent : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _TargetQuestMainName;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string TargetQuestMainName { get { return _TargetQuestMainName; } set { _TargetQuestMainName = value; } }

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
            jsonObject.Add("TargetQuestMainName", new uFrame.Json.JSONData(TargetQuestMainName));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the TimeShiftEvent.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // If the key is absent, TargetQuestMainName keeps its current value, null on a fresh
            // struct. Only the copy this runs on is updated.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["TargetQuestMainName"] != null)
            {
                this.TargetQuestMainName = jsonObject["TargetQuestMainName"].AsString;
            }
        }
    }
}
