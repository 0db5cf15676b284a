using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Has no fields. Deserialize ignores its input entirely, so malformed or empty text passed to
    /// it causes no failure.
    /// </summary>
    public struct CloseMapUICommand : uFrame.MVVM.IJSonSerializable
    {
        /// <summary>
        /// Serializes all the properties inside this Command
        /// </summary>
        /// <returns>The serialize.</returns>
        public string Serialize()
        {
            // The result is the same keyless object on every call.
            var jsonObject = new uFrame.Json.JSONClass();
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the CloseMapUICommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
        }
    }
}
