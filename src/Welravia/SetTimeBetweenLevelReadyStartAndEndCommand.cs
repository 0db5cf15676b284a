using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    /// <summary>
    /// Struct with a single float; a default instance carries 0.
    /// </summary>
    public struct SetTimeBetweenLevelReadyStartAndEndCommand : IJSonSerializable
    {
        private float _DurationTime;
        
        /// <summary>
        /// The float member to SetTimeBetweenLevelReadyStartAndEndCommandInfo
        /// </summary>
        public float DurationTime {
            get {
                return this._DurationTime;
            }
            set {
                this._DurationTime = value;
            }
        }
        
        /// <summary>
        /// Serializes an object of type SetTimeBetweenLevelReadyStartAndEndCommandInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public string Serialize() {
            var schema = new JSONClass();
            schema.Add("DurationTime", new JSONData(this.DurationTime));
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of SetTimeBetweenLevelReadyStartAndEndCommandInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the SetTimeBetweenLevelReadyStartAndEndCommandInfo.
        /// </param>
        public void Deserialize(string json) {
            var schema = JSON.Parse(json);
            // DurationTime is assigned only when its node is non-null; otherwise it keeps its
            // current value, 0 on a new instance.
            if ((schema["DurationTime"] != null)) {
                this.DurationTime = schema["DurationTime"].AsFloat;
            }
        }
    }
}
