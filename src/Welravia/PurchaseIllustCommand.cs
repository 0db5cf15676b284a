using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Welravia
{
    /// <summary>
    /// Only IllustID is written. PurchaseSuccessCallback is a delegate with no JSON form, and
    /// Deserialize never touches it, so the callback is only whatever was set on this instance.
    /// </summary>
    public struct PurchaseIllustCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _IllustID;
        private UnityAction _PurchaseSuccessCallback;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string IllustID { get { return _IllustID; } set { _IllustID = value; } }
        public UnityAction PurchaseSuccessCallback { get { return _PurchaseSuccessCallback; } set { _PurchaseSuccessCallback = value; } }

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
            jsonObject.Add("IllustID", new uFrame.Json.JSONData(IllustID));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the PurchaseIllustCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // A missing "IllustID" key leaves the current id in place. Only this struct copy is
            // changed.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["IllustID"] != null)
            {
                this.IllustID = jsonObject["IllustID"].AsString;
            }
        }
    }
}
