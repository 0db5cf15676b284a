/*
 * Command carrying one flag that turns sharing on or off, with JSON round-tripping through
 * uFrame's JSON classes. Serialize writes an object with an isSharingOn boolean; Deserialize sets
 * the flag only when that key is present, so a missing key leaves the current value unchanged.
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
    public struct SetSharingOnCommand : IJSonSerializable
    { 
    
        private bool _isSharingOn;

        public bool isSharingOn
        {
            get { return _isSharingOn; }
            set { _isSharingOn = value; }
        }
    
        public string Serialize()
        {
            var __json = new JSONClass();
            __json["isSharingOn"] = new JSONData (isSharingOn);
            return __json.ToString();
        }
    
        public void Deserialize(string json)
        {
            var __node = JSON.Parse (json);
            if (__node ["isSharingOn"] != null)
            {
                isSharingOn = __node ["isSharingOn"].AsBool;
            }
        }
    
    }
    
}
