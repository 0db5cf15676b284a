using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.Json;

namespace Welravia
{
    /// <summary>
    /// Struct command; each copy has its own field values, so changes to one copy do not reach
    /// other holders.
    /// </summary>
    public struct SceneTransitionCommand : IJSonSerializable
    {
        private string _LoadSceneName;
        /// <summary>
        /// An interface reference that is never put in the json, so it is lost in a
        /// Serialize/Deserialize round trip; struct copies still share the same settings object.
        /// </summary>
        private ISceneSettings _SceneSettings;
        private bool _IsFadeOut;
        private float _FadeOutDuration;
        private LoadingType _LoadingType;
        private string _UnloadSceneName;
        private bool _ShouldResetCameraFx;

        /// <summary>
        /// The string member to SceneTransitionCommandInfo
        /// </summary>
        public string LoadSceneName {
            get {
                return this._LoadSceneName;
            }
            set {
                this._LoadSceneName = value;
            }
        }
        
        /// <summary>
        /// The ISceneSettings member to SceneTransitionCommandInfo
        /// </summary>
        public ISceneSettings SceneSettings {
            get {
                return this._SceneSettings;
            }
            set {
                this._SceneSettings = value;
            }
        }
        
        /// <summary>
        /// The bool member to SceneTransitionCommandInfo
        /// </summary>
        public bool IsFadeOut {
            get {
                return this._IsFadeOut;
            }
            set {
                this._IsFadeOut = value;
            }
        }
        
        /// <summary>
        /// The float member to SceneTransitionCommandInfo
        /// </summary>
        public float FadeOutDuration {
            get {
                return this._FadeOutDuration;
            }
            set {
                this._FadeOutDuration = value;
            }
        }
        
        /// <summary>
        /// The LoadingType member to SceneTransitionCommandInfo
        /// </summary>
        public LoadingType LoadingType {
            get {
                return this._LoadingType;
            }
            set {
                this._LoadingType = value;
            }
        }
        
        /// <summary>
        /// The string member to SceneTransitionCommandInfo
        /// </summary>
        public string UnloadSceneName {
            get {
                return this._UnloadSceneName;
            }
            set {
                this._UnloadSceneName = value;
            }
        }
        
        /// <summary>
        /// The bool member to SceneTransitionCommandInfo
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
        /// Serializes an object of type SceneTransitionCommandInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public string Serialize() {
            var schema = new JSONClass();
            schema.Add("LoadSceneName", new JSONData(this.LoadSceneName));
            schema.Add("IsFadeOut", new JSONData(this.IsFadeOut));
            // FadeOutDuration is written as a float, LoadingType as its int value.
            schema.Add("FadeOutDuration", new JSONData(this.FadeOutDuration));
            schema.Add("LoadingType", new JSONData(((int)(this.LoadingType))));
            schema.Add("UnloadSceneName", new JSONData(this.UnloadSceneName));
            schema.Add("ShouldResetCameraFx", new JSONData(this.ShouldResetCameraFx));
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of SceneTransitionCommandInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the SceneTransitionCommandInfo.
        /// </param>
        public void Deserialize(string json) {
            var schema = JSON.Parse(json);
            // Optional keys keep the current value when their node is null; on a fresh struct that
            // means null strings, false and 0.
            if ((schema["LoadSceneName"] != null)) {
                this.LoadSceneName = schema["LoadSceneName"].AsString;
            }
            if ((schema["IsFadeOut"] != null)) {
                this.IsFadeOut = schema["IsFadeOut"].AsBool;
            }
            if ((schema["FadeOutDuration"] != null)) {
                this.FadeOutDuration = schema["FadeOutDuration"].AsFloat;
            }
            // Only LoadingType is read without a presence check, and the int is cast to the enum
            // unchecked.
            this.LoadingType = ((LoadingType)(schema["LoadingType"].AsInt));
            if ((schema["UnloadSceneName"] != null)) {
                this.UnloadSceneName = schema["UnloadSceneName"].AsString;
            }
            if ((schema["ShouldResetCameraFx"] != null)) {
                this.ShouldResetCameraFx = schema["ShouldResetCameraFx"].AsBool;
            }
        }
    }
}
