using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Carries QuestMainName under the key "QuestMainName". Renaming the key in only one of the two
    /// methods stops the value from round-tripping.
    /// </summary>
    public struct OpenQuestJournalCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _QuestMainName;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string QuestMainName { get { return _QuestMainName; } set { _QuestMainName = value; } }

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
            jsonObject.Add("QuestMainName", new uFrame.Json.JSONData(QuestMainName));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the OpenQuestJournalCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // An absent key means no assignment, so a reused instance keeps its earlier quest
            // name. A fresh struct keeps null.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["QuestMainName"] != null)
            {
                this.QuestMainName = jsonObject["QuestMainName"].AsString;
            }
        }
    }
}
