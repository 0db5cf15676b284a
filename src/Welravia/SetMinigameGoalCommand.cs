using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// ControlCommand holds a MinigameGoalType and Value holds an int, and both go into the JSON as
    /// plain numbers.
    /// </summary>
    public struct SetMinigameGoalCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private MinigameGoalType _ControlCommand;
        private int _Value;

        //********************************************************************//
        //properties
        //********************************************************************//
        public MinigameGoalType ControlCommand { get { return _ControlCommand; } set { _ControlCommand = value; } }
        public int Value { get { return _Value; } set { _Value = value; } }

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
            jsonObject.Add("ControlCommand", new uFrame.Json.JSONData((int)ControlCommand));
            jsonObject.Add("Value", new uFrame.Json.JSONData(Value));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the SetMinigameGoalCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            this.ControlCommand = (MinigameGoalType)jsonObject["ControlCommand"].AsInt;
            // A missing "Value" key keeps the current Value.
            if (jsonObject["Value"] != null)
            {
                this.Value = jsonObject["Value"].AsInt;
            }
        }
    }
}
