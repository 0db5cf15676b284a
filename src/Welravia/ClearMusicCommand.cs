/*
 * Carries one SoundLayer value, which is written to JSON as its integer and read back by casting
 * that integer to the enum.
 */
using Welravia;
namespace Welravia {


    public struct ClearMusicCommand  : uFrame.MVVM.IJSonSerializable {

        private Welravia.SoundLayer _SoundLayer;

        public Welravia.SoundLayer SoundLayer {
            get {
                return _SoundLayer;
            }
            set {
                    _SoundLayer = value;
            }
        }

        public string Serialize() {
            uFrame.Json.JSONClass jsonClass = new uFrame.Json.JSONClass();
            // Because the layer is stored as an int, renumbering SoundLayer changes what earlier
            // JSON decodes to.
            jsonClass.Add("SoundLayer", new uFrame.Json.JSONData(((int)(this.SoundLayer))));
            return jsonClass.ToString();
        }

        public void Deserialize(string json) {
            uFrame.Json.JSONNode jsonNode = uFrame.Json.JSON.Parse(json);
            // The key is read without a presence check, and the cast does not validate, so an
            // integer outside the enum's named values is kept as it is.
            this.SoundLayer = ((Welravia.SoundLayer)(jsonNode["SoundLayer"].AsInt));
        }

    }
}
