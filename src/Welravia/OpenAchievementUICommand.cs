using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Carries one string under the key "AchievementCategory". That key must be spelled identically
    /// in Serialize and Deserialize, or the category is not restored.
    /// </summary>
    public struct OpenAchievementUICommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _AchievementCategory;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string AchievementCategory { get { return _AchievementCategory; } set { _AchievementCategory = value; } }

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
            jsonObject.Add("AchievementCategory", new uFrame.Json.JSONData(AchievementCategory));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the OpenAchievementUICommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // A missing key leaves AchievementCategory at its current value. On a fresh struct
            // that value is the default null; on a reused one it is whatever was set before.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["AchievementCategory"] != null)
            {
                this.AchievementCategory = jsonObject["AchievementCategory"].AsString;
            }
        }

       
    }
}
