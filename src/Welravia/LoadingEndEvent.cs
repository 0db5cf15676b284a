using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    /// <summary>
    /// Struct; NextLevel is null on a default instance until it is set.
    /// </summary>
    public struct LoadingEndEvent : IJSonSerializable
    {
        private string _NextLevel;
        
        /// <summary>
        /// The string member to LoadingEndEventInfo
        /// </summary>
        public string NextLevel {
            get {
                return this._NextLevel;
            }
            set {
                this._NextLevel = value;
            }
        }
        
        /// <summary>
        /// Serializes an object of type LoadingEndEventInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public string Serialize() {
            var schema = new JSONClass();
            schema.Add("NextLevel", new JSONData(this.NextLevel));
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of LoadingEndEventInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the LoadingEndEventInfo.
        /// </param>
        public void Deserialize(string json) {
            var schema = JSON.Parse(json);
            // NextLevel is assigned only for a non-null node, so an absent key leaves it null on a
            // fresh instance.
            if ((schema["NextLevel"] != null)) {
                this.NextLevel = schema["NextLevel"].AsString;
            }
        }
    }
}
