using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    /// <summary>
    /// A struct, so each holder gets its own copy; setting a property on a received copy does not
    /// change the sender's value.
    /// </summary>
    public struct LevelEndReadyEvent : IJSonSerializable
    {
        private LevelScene _LevelScene;
        private LevelEndReadyEventState _State;
        private bool _ShouldResetCameraFx;
        
        /// <summary>
        /// The enum member to LevelEndReadyEventInfo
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
        /// The enum member to LevelEndReadyEventInfo
        /// </summary>
        public LevelEndReadyEventState State {
            get {
                return this._State;
            }
            set {
                this._State = value;
            }
        }
        
        /// <summary>
        /// The bool member to LevelEndReadyEventInfo
        /// </summary>
        public bool ShouldResetCameraFx {
            get {
                return this._ShouldResetCameraFx;
            }
            set {
                this._ShouldResetCameraFx = value;
            }
        }
        
        /// <summary>
        /// Serializes an object of type LevelEndReadyEventInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public string Serialize() {
            var schema = new JSONClass();
            // LevelScene is not written, so it does not survive a Serialize/Deserialize round
            // trip. State goes out as its int value.
            schema.Add("State", new JSONData(((int)(this.State))));
            schema.Add("ShouldResetCameraFx", new JSONData(this.ShouldResetCameraFx));
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of LevelEndReadyEventInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the LevelEndReadyEventInfo.
        /// </param>
        public void Deserialize(string json) {
            var schema = JSON.Parse(json);
            // State is read without a presence check, and the int is cast unchecked, so any number
            // becomes a State value.
            this.State = ((LevelEndReadyEventState)(schema["State"].AsInt));
            if ((schema["ShouldResetCameraFx"] != null)) {
                this.ShouldResetCameraFx = schema["ShouldResetCameraFx"].AsBool;
            }
        }
    }
}
