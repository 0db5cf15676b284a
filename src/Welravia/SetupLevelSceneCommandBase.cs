using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    /// <summary>
    /// No fields: Serialize always returns an empty json object and Deserialize leaves the instance
    /// unchanged, so the command is a bare signal.
    /// </summary>
    public class SetupLevelSceneCommandBase : IJSonSerializable
    {        
        public SetupLevelSceneCommandBase()
        {
        }
        
        /// <summary>
        /// Serializes an object of type SetupLevelSceneCommandInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public virtual string Serialize() {
            var schema = new JSONClass();
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of SetupLevelSceneCommandInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the SetupLevelSceneCommandInfo.
        /// </param>
        public virtual void Deserialize(string json) {
        }
    }
}
