/*
 * Command with no payload; it serializes to an empty JSON object, and Deserialize ignores its
 * input.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public struct OpenIllustGalleryUICommand : uFrame.MVVM.IJSonSerializable
    {
        public string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            return jsonObject.ToString();
        }

        public void Deserialize(string json)
        {

        }
    }
}
