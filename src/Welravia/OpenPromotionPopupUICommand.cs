using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Carries one string under "PromotionGDEKey". Serialize and Deserialize must use the same key
    /// text, or the value is lost on read.
    /// </summary>
    public struct OpenPromotionPopupUICommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _PromotionGDEKey;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string PromotionGDEKey { get { return _PromotionGDEKey; } set { _PromotionGDEKey = value; } }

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
            jsonObject.Add("PromotionGDEKey", new uFrame.Json.JSONData(PromotionGDEKey));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the OpenPromotionPopupUICommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // If the key is missing, PromotionGDEKey keeps its current value. Only the struct copy
            // Deserialize runs on is updated; other copies are unaffected.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["PromotionGDEKey"] != null)
            {
                this.PromotionGDEKey = jsonObject["PromotionGDEKey"].AsString;
            }

        }


    }
}
