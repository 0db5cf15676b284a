using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// One flag stored under "HideNeverShowAgainOption". It defaults to false on a new struct, and
    /// that is also what remains when the key is absent from a first read.
    /// </summary>
    public struct ShowOperaPromotionUICommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private bool _HideNeverShowAgainOption;

        //********************************************************************//
        //properties
        //********************************************************************//
        public bool HideNeverShowAgainOption { get { return _HideNeverShowAgainOption; } set { _HideNeverShowAgainOption = value; } }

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
            jsonObject.Add("HideNeverShowAgainOption", new uFrame.Json.JSONData(HideNeverShowAgainOption));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the ShowOperaPromotionUICommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // An absent key leaves the flag unchanged, so a struct reused across reads can keep an
            // earlier true.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["HideNeverShowAgainOption"] != null)
            {
                this.HideNeverShowAgainOption = jsonObject["HideNeverShowAgainOption"].AsBool;
            }
        }
    }
}
