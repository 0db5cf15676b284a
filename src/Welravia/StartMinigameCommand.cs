/*
 * Holds the setup for starting a minigame (goal count, category, timer, minigame number and a
 * password string) and round-trips it through a flat uFrame JSON object. Serialize writes all five
 * properties under their own names, with the category stored as its integer value. Deserialize
 * parses the text and assigns the values back, reading every key except MinigameCategory only when
 * it is present.
 */
using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// As a struct, Deserialize writes into the variable it is called on, not into copies made by
    /// assignment or property reads.
    /// </summary>
    public struct StartMinigameCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private int _Goal;
        private MinigameCategory _MinigameCategory;
        private float _Timer;
        private int _MinigameNumber;
        private string _Password;

        //********************************************************************//
        //properties
        //********************************************************************//
        public int Goal { get { return _Goal; } set { _Goal = value; } }
        public MinigameCategory MinigameCategory { get { return _MinigameCategory; } set { _MinigameCategory = value; } }
        public float Timer { get { return _Timer; } set { _Timer = value; } }
        public int MinigameNumber { get { return _MinigameNumber; } set { _MinigameNumber = value; } }
        public string Password { get { return _Password; } set { _Password = value; } }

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
            jsonObject.Add("Goal", new uFrame.Json.JSONData(Goal));
            // The category is cast to int, so a member whose value is 3 is stored as 3 and cast
            // back to the same member only while the enum numbering stays the same.
            jsonObject.Add("MinigameCategory", new uFrame.Json.JSONData((int)MinigameCategory));
            jsonObject.Add("Timer", new uFrame.Json.JSONData(Timer));
            jsonObject.Add("MinigameNumber", new uFrame.Json.JSONData(MinigameNumber));
            jsonObject.Add("Password", new uFrame.Json.JSONData(Password));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the StartMinigameCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["Goal"] != null)
            {
                this.Goal = jsonObject["Goal"].AsInt;
            }
            // This read has no presence check, unlike the other four keys.
            this.MinigameCategory = (MinigameCategory)jsonObject["MinigameCategory"].AsInt;
            if (jsonObject["Timer"] != null)
            {
                // Timer is written via JSONData's float overload and read with AsFloat, so the two
                // calls must keep the same numeric type.
                this.Timer = jsonObject["Timer"].AsFloat;
            }
            if (jsonObject["MinigameNumber"] != null)
            {
                this.MinigameNumber = jsonObject["MinigameNumber"].AsInt;
            }
            if (jsonObject["Password"] != null)
            {
                this.Password = jsonObject["Password"].AsString;
            }
        }
    }
}
