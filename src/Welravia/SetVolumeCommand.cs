/*
 * Carries a channel name, a duration and a target volume, and converts them to and from a JSON
 * object keyed by the property names. Serialize always writes all three values. Deserialize sets
 * each one only when its key is present, so a missing key keeps the struct's existing value, which
 * is null or 0 on a new struct.
 */
using Welravia;
namespace Welravia {


    public struct SetVolumeCommand  : uFrame.MVVM.IJSonSerializable {

        private string _ChannelName;

        private float _Duration;

        private float _Volume;

        public string ChannelName {
            get {
                return _ChannelName;
            }
            set {
                    _ChannelName = value;
            }
        }
        
        public float Duration {
            get {
                return _Duration;
            }
            set {
                    _Duration = value;
            }
        }
        
        public float Volume {
            get {
                return _Volume;
            }
            set {
                    _Volume = value;
            }
        }

        public string Serialize() {
            uFrame.Json.JSONClass jsonClass = new uFrame.Json.JSONClass();
            jsonClass.Add("ChannelName", new uFrame.Json.JSONData(this.ChannelName));
            // Duration and Volume are written as floats and read back with AsFloat. No range is
            // checked here in either direction, so a negative or oversized volume passes through
            // as given.
            jsonClass.Add("Duration", new uFrame.Json.JSONData(this.Duration));
            jsonClass.Add("Volume", new uFrame.Json.JSONData(this.Volume));
            return jsonClass.ToString();
        }

        public void Deserialize(string json) {
            uFrame.Json.JSONNode jsonNode = uFrame.Json.JSON.Parse(json);
            if ((jsonNode["ChannelName"] != null)) {
                this.ChannelName = jsonNode["ChannelName"].AsString;
            }
            if ((jsonNode["Duration"] != null)) {
                this.Duration = jsonNode["Duration"].AsFloat;
            }
            if ((jsonNode["Volume"] != null)) {
                this.Volume = jsonNode["Volume"].AsFloat;
            }
        }

    }
}
