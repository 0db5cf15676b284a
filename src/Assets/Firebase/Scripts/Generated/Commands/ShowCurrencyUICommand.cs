using UnityEngine;
using uFrame.Kernel;
using uFrame.Attributes;
using uFrame.Injection;
using uFrame.MVVM.Services;
using uFrame.ECS;
using uFrame.ECS.Services;
using uFrame.ECS.Events;
using uFrame.MVVM;
using uFrame.MVVM.Events;
using uFrame.MVVM.Services;
using uFrame.IOC;
using uFrame.Json;

namespace Welravia
{ 
    public struct ShowCurrencyUICommand : IJSonSerializable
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
