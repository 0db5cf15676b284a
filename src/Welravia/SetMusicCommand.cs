/*
 * Carries a sound layer and a play-point string, serialized as a JSON object that stores the layer
 * as its integer value.
 */
using Welravia;
namespace Welravia {


    public struct SetMusicCommand  : uFrame.MVVM.IJSonSerializable {

        private Welravia.SoundLayer _SoundLayer;

        private string _PlayPoint;

        public Welravia.SoundLayer SoundLayer {
            get {
                return _SoundLayer;
            }
            set {
                    _SoundLayer = value;
            }
        }
        
        public string PlayPoint {
            get {
                return _PlayPoint;
            }
            set {
                    _PlayPoint = value;
            }
        }

        public string Serialize() {
            uFrame.Json.JSONClass jsonClass = new uFrame.Json.JSONClass();
            jsonClass.Add("SoundLayer", new uFrame.Json.JSONData(((int)(this.SoundLayer))));
            jsonClass.Add("PlayPoint", new uFrame.Json.JSONData(this.PlayPoint));
            return jsonClass.ToString();
        }

        public void Deserialize(string json) {
            uFrame.Json.JSONNode jsonNode = uFrame.Json.JSON.Parse(json);
            // SoundLayer is assigned unconditionally, while PlayPoint below is guarded by a
            // presence check. JSON without a SoundLayer key still overwrites the layer with the
            // cast of whatever AsInt returns, whereas a missing PlayPoint keeps the previous
            // value.
            this.SoundLayer = ((Welravia.SoundLayer)(jsonNode["SoundLayer"].AsInt));
            if ((jsonNode["PlayPoint"] != null)) {
                this.PlayPoint = jsonNode["PlayPoint"].AsString;
            }
        }

    }
}
