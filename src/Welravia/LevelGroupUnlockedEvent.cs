using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// The JSON form has one key, "LevelGroupName". That key string must be spelled the same in
    /// Serialize and Deserialize, or the value is not read back.
    /// </summary>
    public struct LevelGroupUnlockedEvent : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _LevelGroupName;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string LevelGroupName { get { return _LevelGroupName; } set { _LevelGroupName = value; } }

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
            jsonObject.Add("LevelGroupName", new uFrame.Json.JSONData(LevelGroupName));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the LevelGroupUnlockedEvent.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // A key that reads as null is skipped, so LevelGroupName keeps the value this instance
            // already held. As a struct, only the copy Deserialize is called on changes.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["LevelGroupName"] != null)
            {
                this.LevelGroupName = jsonObject["LevelGroupName"].AsString;
            }
        }
    }
}
