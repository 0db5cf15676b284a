/*
 * An analytics event with no fields. It serializes to an empty JSON object and ignores any JSON
 * passed to Deserialize.
 */
using UnityEngine;
using uFrame.Json;
using UnityEngine.Events;
using uFrame.MVVM;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;

namespace Welravia{
    public struct AnalyticsStartSecondGameEvent : uFrame.MVVM.IJSonSerializable {
        
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
        }
    }
}
