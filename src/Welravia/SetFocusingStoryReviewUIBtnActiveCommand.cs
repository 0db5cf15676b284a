using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Carries one flag under the key "IsActive". On a new struct IsActive defaults to false, and
    /// it stays false if Deserialize finds no key.
    /// </summary>
    public struct SetFocusingStoryReviewUIBtnActiveCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private bool _IsActive;

        //********************************************************************//
        //properties
        //********************************************************************//
        public bool IsActive { get { return _IsActive; } set { _IsActive = value; } }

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
            jsonObject.Add("IsActive", new uFrame.Json.JSONData(IsActive));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the SetFocusingStoryReviewUIBtnActiveCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // A missing key means no assignment, so a previously set true survives deserializing
            // JSON that lacks "IsActive".
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["IsActive"] != null)
            {
                this.IsActive = jsonObject["IsActive"].AsBool;
            }
        }
    }
}
