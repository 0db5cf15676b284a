using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Single-field command. Message travels under the key "Message", and Deserialize must look it
    /// up with the same spelling.
    /// </summary>
    public struct MinigameMessageCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _Message;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string Message { get { return _Message; } set { _Message = value; } }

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
            jsonObject.Add("Message", new uFrame.Json.JSONData(Message));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the MinigameMessageCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // With no "Message" key, the property is left as it was rather than cleared, so
            // reusing an instance carries the earlier message forward.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["Message"] != null)
            {
                this.Message = jsonObject["Message"].AsString;
            }
        }
    }
}
