/*
 * Command with no payload: Serialize always returns an empty JSON object and Deserialize ignores
 * its input, so only the command's type carries meaning.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM.Services;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.IOC;
using uFrame.Json;

namespace Welravia
{ 
    /// <summary>
    /// 광고 출력 커맨드
    /// </summary>
    public struct ShowAdsHUDCommand : IJSonSerializable
    { 
    
        public string Serialize()
        {
            var __json = new JSONClass();
            return __json.ToString();
        }
    
        public void Deserialize(string json)
        {
        }
    
    }
    
}
