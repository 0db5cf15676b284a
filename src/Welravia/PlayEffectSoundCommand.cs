/*
 * Carries a sound name and a wait flag as a JSON object with one key per property. Serialize
 * always writes both keys. Deserialize assigns only the keys the parsed node reports as present,
 * so any absent key leaves the struct's current value in place.
 */
using Welravia;
namespace Welravia {


    public struct PlayEffectSoundCommand  : uFrame.MVVM.IJSonSerializable {

        private bool _WaitForComplete;

        private string _SoundName;

        public bool WaitForComplete {
            get {
                return _WaitForComplete;
            }
            set {
                    _WaitForComplete = value;
            }
        }
        
        public string SoundName {
            get {
                return _SoundName;
            }
            set {
                    _SoundName = value;
            }
        }

        public string Serialize() {
            uFrame.Json.JSONClass jsonClass = new uFrame.Json.JSONClass();
            jsonClass.Add("WaitForComplete", new uFrame.Json.JSONData(this.WaitForComplete));
            jsonClass.Add("SoundName", new uFrame.Json.JSONData(this.SoundName));
            return jsonClass.ToString();
        }

        /// <summary>
        /// Fields are assigned only when their key is present, so deserializing into a new struct
        /// leaves WaitForComplete false and SoundName null for any missing key.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode jsonNode = uFrame.Json.JSON.Parse(json);
            if ((jsonNode["WaitForComplete"] != null)) {
                this.WaitForComplete = jsonNode["WaitForComplete"].AsBool;
            }
            if ((jsonNode["SoundName"] != null)) {
                this.SoundName = jsonNode["SoundName"].AsString;
            }
        }

    }
}
