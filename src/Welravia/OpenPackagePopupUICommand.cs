using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Carries one string under "StoreProductGDEKey". Serialize and Deserialize must use the same
    /// key text, or the value is dropped on read.
    /// </summary>
    public struct OpenPackagePopupUICommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _StoreProductGDEKey;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string StoreProductGDEKey { get { return _StoreProductGDEKey; } set { _StoreProductGDEKey = value; } }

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
            jsonObject.Add("StoreProductGDEKey", new uFrame.Json.JSONData(StoreProductGDEKey));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the OpenPackagePopupUICommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // Without the key, StoreProductGDEKey is not reset and keeps whatever this instance
            // already held. On a fresh struct that is the default null.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["StoreProductGDEKey"] != null)
            {
                this.StoreProductGDEKey = jsonObject["StoreProductGDEKey"].AsString;
            }
        }
    }
}
