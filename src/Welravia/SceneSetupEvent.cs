using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    /// <summary>
    /// State is the only field, so the json carries nothing else.
    /// </summary>
    public struct SceneSetupEvent : IJSonSerializable
    {
        private SceneSetupEventState _State;
        
        /// <summary>
        /// The enum member to SceneSetupEventInfo
        /// </summary>
        public SceneSetupEventState State {
            get {
                return this._State;
            }
            set {
                this._State = value;
            }
        }
        
        /// <summary>
        /// Serializes an object of type SceneSetupEventInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public string Serialize() {
            var schema = new JSONClass();
            schema.Add("State", new JSONData(((int)(this.State))));
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of SceneSetupEventInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the SceneSetupEventInfo.
        /// </param>
        public void Deserialize(string json) {
            var schema = JSON.Parse(json);
            // Read without a presence check; the int is cast to SceneSetupEventState as is,
            // defined member or not.
            this.State = ((SceneSetupEventState)(schema["State"].AsInt));
        }
    }
}
