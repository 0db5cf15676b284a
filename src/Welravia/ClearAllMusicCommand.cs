/*
 * Carries no data: Serialize always returns an empty JSON object, and Deserialize ignores its
 * input.
 */
using Welravia;
namespace Welravia {


    public struct ClearAllMusicCommand  : uFrame.MVVM.IJSonSerializable {

        public string Serialize() {
            uFrame.Json.JSONClass jsonClass = new uFrame.Json.JSONClass();
            return jsonClass.ToString();
        }

        public void Deserialize(string json) {
        }

    }
}
