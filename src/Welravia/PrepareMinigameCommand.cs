using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Only MessageAfterGameOver goes through JSON. The two callbacks are delegates, so Serialize
    /// never writes them and Deserialize never restores them; they survive only in memory.
    /// </summary>
    public struct PrepareMinigameCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _MessageAfterGameOver;
        private System.Action _MinigameStartCallback;
        private System.Action _MinigameOverCallback;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string MessageAfterGameOver { get { return _MessageAfterGameOver; } set { _MessageAfterGameOver = value; } }
        public System.Action MinigameStartCallback { get { return _MinigameStartCallback; } set { _MinigameStartCallback = value; } }
        public System.Action MinigameOverCallback { get { return _MinigameOverCallback; } set { _MinigameOverCallback = value; } }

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
            jsonObject.Add("MessageAfterGameOver", new uFrame.Json.JSONData(MessageAfterGameOver));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the PrepareMinigameCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // When the key is absent, MessageAfterGameOver keeps whatever value this struct
            // already held rather than being reset.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["MessageAfterGameOver"] != null)
            {
                this.MessageAfterGameOver = jsonObject["MessageAfterGameOver"].AsString;
            }
        }
    }
}
