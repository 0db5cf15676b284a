using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// A class, not a struct, so assignments share one instance. Both methods are virtual and can
    /// be overridden by derived commands.
    /// </summary>
    public class ClosePromotionPopupUICommandBase : uFrame.MVVM.IJSonSerializable
    {
        public ClosePromotionPopupUICommandBase()
        {

        }

        /// <summary>
        /// Serializes all the properties inside this Command
        /// </summary>
        /// <returns>The serialize.</returns>
        public virtual string Serialize()
        {
            // The base contributes no keys to the object.
            var jsonObject = new uFrame.Json.JSONClass();
            
           
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the ClosePromotionPopupUICommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public virtual void Deserialize(string json)
        {
        }
    }
}
