using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    /// <summary>
    /// A reference type, unlike the struct events, so every holder of the same instance sees
    /// property changes.
    /// </summary>
    public class LevelSceneSetupEventBase : IJSonSerializable
    {        
        private LevelScene _LevelScene;
        private LevelSceneSetupEventState _State;
        
        public LevelSceneSetupEventBase()
        {
        }
        
        /// <summary>
        /// The enum member to LevelSceneSetupEventInfo
        /// </summary>
        public LevelScene LevelScene {
            get {
                return this._LevelScene;
            }
            set {
                this._LevelScene = value;
            }
        }
        
        /// <summary>
        /// The enum member to LevelSceneSetupEventInfo
        /// </summary>
        public LevelSceneSetupEventState State {
            get {
                return this._State;
            }
            set {
                this._State = value;
            }
        }
        
        /// <summary>
        /// Serializes an object of type LevelSceneSetupEventInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public virtual string Serialize() {
            var schema = new JSONClass();
            // Only State is written, as its int value; LevelScene is left out of the json.
            schema.Add("State", new JSONData(((int)(this.State))));
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of LevelSceneSetupEventInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the LevelSceneSetupEventInfo.
        /// </param>
        public virtual void Deserialize(string json) {
            var schema = JSON.Parse(json);
            // No presence check here; the parsed int is cast to the enum whether or not it names a
            // defined member.
            this.State = ((LevelSceneSetupEventState)(schema["State"].AsInt));
        }
    }
}
