using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    /// <summary>
    /// A struct, so copies are independent; changing a received copy does not affect the
    /// publisher's value.
    /// </summary>
    public struct LevelStartReadyEvent : IJSonSerializable
    {
        private LevelScene _LevelScene;
        private LevelStartReadyEventState _State;
        private bool _IsFirstLevelSincePlay;
        
        /// <summary>
        /// The enum member to LevelStartReadyEventInfo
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
        /// The enum member to LevelStartReadyEventInfo
        /// </summary>
        public LevelStartReadyEventState State {
            get {
                return this._State;
            }
            set {
                this._State = value;
            }
        }
        
        /// <summary>
        /// The bool member to LevelStartReadyEventInfo
        /// </summary>
        public bool IsFirstLevelSincePlay {
            get {
                return this._IsFirstLevelSincePlay;
            }
            set {
                this._IsFirstLevelSincePlay = value;
            }
        }
        
        /// <summary>
        /// Serializes an object of type LevelStartReadyEventInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public string Serialize() {
            var schema = new JSONClass();
            schema.Add("State", new JSONData(((int)(this.State))));
            // LevelScene is not serialized; only State, as an int, and IsFirstLevelSincePlay are.
            schema.Add("IsFirstLevelSincePlay", new JSONData(this.IsFirstLevelSincePlay));
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of LevelStartReadyEventInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the LevelStartReadyEventInfo.
        /// </param>
        public void Deserialize(string json) {
            var schema = JSON.Parse(json);
            // State is read unconditionally and cast without range checks; IsFirstLevelSincePlay
            // keeps its prior value when its node is null.
            this.State = ((LevelStartReadyEventState)(schema["State"].AsInt));
            if ((schema["IsFirstLevelSincePlay"] != null)) {
                this.IsFirstLevelSincePlay = schema["IsFirstLevelSincePlay"].AsBool;
            }
        }
    }
}
