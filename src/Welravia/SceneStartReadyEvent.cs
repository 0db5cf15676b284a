/*
 * Carries no data; Serialize yields an empty JSON object and Deserialize leaves the struct
 * unchanged.
 */
using uFrame.MVVM;
using uFrame.Json;

namespace Welravia
{
    public struct SceneStartReadyEvent : IJSonSerializable
    {
        public string Serialize()
        {
            var schema = new JSONClass();
            return schema.ToString();
        }
        
        public void Deserialize(string json)
        {
        }
    }
}
