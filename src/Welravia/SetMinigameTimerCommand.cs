using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Category is stored as the int value of MinigameCategory and Time as a float, under the keys
    /// "Category" and "Time".
    /// </summary>
    public struct SetMinigameTimerCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private MinigameCategory _Category;
        private float _Time;

        //********************************************************************//
        //properties
        //********************************************************************//
        public MinigameCategory Category { get { return _Category; } set { _Category = value; } }
        public float Time { get { return _Time; } set { _Time = value; } }

        //********************************************************************//
        //functions
        //********************************************************************//

        /// <summary>
        /// Serializes all the properties inside this Command
        /// </summary>
        /// <returns>The serialize.</returns>
        public string Serialize()
        {
            var jsonObject = new uFrame.Json.JSONClass();
            //Field
            jsonObject.Add("Category", new uFrame.Json.JSONData((int)Category));
            jsonObject.Add("Time", new uFrame.Json.JSONData(Time));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the SetMinigameTimerCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            this.Category = (MinigameCategory)jsonObject["Category"].AsInt;
            // A missing "Time" key leaves Time unchanged; on a fresh struct it stays 0.
            if (jsonObject["Time"] != null)
            {
                this.Time = jsonObject["Time"].AsFloat;
            }
        }
    }
}
