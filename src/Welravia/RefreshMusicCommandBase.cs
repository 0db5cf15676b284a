/*
 * Holds fade-in and fade-out durations. Unlike the struct commands beside it, it is a class with
 * virtual Serialize and Deserialize, and RefreshMusicCommand derives from it to add a defaulting
 * constructor.
 */
using Welravia;
namespace Welravia {


    public class RefreshMusicCommandBase  : uFrame.MVVM.IJSonSerializable {
        
        private float _FadeInDuration;
        
        private float _FadeOutDuration;
        
        /// <summary>
        /// This constructor leaves both durations at 0, whereas RefreshMusicCommand's constructor
        /// sets 1 and 1.5 by default.
        /// </summary>
        public RefreshMusicCommandBase()  {
        }

        public float FadeInDuration {
            get {
                return _FadeInDuration;
            }
            set {
                    _FadeInDuration = value;
            }
        }
        
        public float FadeOutDuration {
            get {
                return _FadeOutDuration;
            }
            set {
                    _FadeOutDuration = value;
            }
        }

        public virtual string Serialize() {
            uFrame.Json.JSONClass jsonClass = new uFrame.Json.JSONClass();
            jsonClass.Add("FadeInDuration", new uFrame.Json.JSONData(this.FadeInDuration));
            jsonClass.Add("FadeOutDuration", new uFrame.Json.JSONData(this.FadeOutDuration));
            return jsonClass.ToString();
        }

        /// <summary>
        /// Only keys present in the JSON are applied. On a RefreshMusicCommand built with its
        /// defaults, a missing FadeOutDuration therefore keeps 1.5 instead of resetting to 0.
        /// </summary>
        public virtual void Deserialize(string json) {
            uFrame.Json.JSONNode jsonNode = uFrame.Json.JSON.Parse(json);
            if ((jsonNode["FadeInDuration"] != null)) {
                this.FadeInDuration = jsonNode["FadeInDuration"].AsFloat;
            }
            if ((jsonNode["FadeOutDuration"] != null)) {
                this.FadeOutDuration = jsonNode["FadeOutDuration"].AsFloat;
            }
        }

    }
}
