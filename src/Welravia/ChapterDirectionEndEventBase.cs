using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    public class ChapterDirectionEndEventBase : IJSonSerializable
    {
        private int _Chapter;
        
        public ChapterDirectionEndEventBase()
        {
        }
        
        /// <summary>
        /// The int member to ChapterDirectionEndEventInfo
        /// </summary>
        public int Chapter {
            get {
                return this._Chapter;
            }
            set {
                this._Chapter = value;
            }
        }
        
        /// <summary>
        /// Serializes an object of type ChapterDirectionEndEventInfo into a string with json format
        /// </summary>
        /// <returns>
        /// The serialized json string
        /// </returns>
        public virtual string Serialize() {
            var schema = new JSONClass();
            // Written as a json number under the same key Deserialize looks up.
            schema.Add("Chapter", new JSONData(this.Chapter));
            return schema.ToString();
        }
        
        /// <summary>
        /// Deserializes a json string into into an object of ChapterDirectionEndEventInfo type
        /// </summary>
        /// <param name="json">
        /// The json string that represents the ChapterDirectionEndEventInfo.
        /// </param>
        public virtual void Deserialize(string json) {
            var schema = JSON.Parse(json);
            // Without a non-null Chapter node the current value stays, which is 0 on a new
            // instance.
            if ((schema["Chapter"] != null)) {
                this.Chapter = schema["Chapter"].AsInt;
            }
        }
    }
}
