using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Carries ItemName under the key "ItemName". The key string must match in both methods, or the
    /// name is not read back.
    /// </summary>
    public struct OpenLondonJournalUICommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _ItemName;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string ItemName { get { return _ItemName; } set { _ItemName = value; } }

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
            jsonObject.Add("ItemName", new uFrame.Json.JSONData(ItemName));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the OpenLondonJournalUICommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // When "ItemName" is absent, the property keeps its existing value. As a struct, only
            // the copy Deserialize is called on is changed.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["ItemName"] != null)
            {
                this.ItemName = jsonObject["ItemName"].AsString;
            }
        }
    }
}
