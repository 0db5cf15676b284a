using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    /// <summary>
    /// Carries no data: Serialize always yields an empty json object and Deserialize ignores its
    /// input.
    /// </summary>
    public class GameEndReadyEventBase : IJSonSerializable
    {        
        public GameEndReadyEventBase()
        {
        }
        
        /// <summary>
        /// Serializes an object of type GameEndReadyEventInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public virtual string Serialize() {
            var schema = new JSONClass();
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of GameEndReadyEventInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the GameEndReadyEventInfo.
        /// </param>
        public virtual void Deserialize(string json) {
        }
    }
}
