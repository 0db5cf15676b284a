/*
 * Holds an event condition type and an event detail object, and converts the condition type to and
 * from a JSON string. Only EventConditionType is written and read, as its integer value, so
 * EventDetailInfo does not survive a Serialize and Deserialize round trip.
 */
using Welravia;
using UniRx;
using UnityEngine;
using uFrame.IOC;
using uFrame.Json;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;

namespace Welravia
{
    public class EventConditionDataChangedFromDebugEventBase : IJSonSerializable
    {
        
        private EventConditionType _EventConditionType;

        private EventDetailInfo _EventDetailInfo;
        
        public EventConditionDataChangedFromDebugEventBase()
        {
        }
        
        public EventConditionType EventConditionType
        {
            get { return _EventConditionType; }
            set { _EventConditionType = value; }
        }
        
        public EventDetailInfo EventDetailInfo
        {
            get { return _EventDetailInfo; }
            set { _EventDetailInfo = value; }
        }

        public virtual string Serialize()
        {
            var options = new JSONClass();
            // The enum is stored as its underlying int under the key "EventConditionType".
            options.Add("EventConditionType", new JSONData(((int) this.EventConditionType)));
            return options.ToString();
        }
        
        public virtual void Deserialize(string json)
        {
            var options = JSON.Parse(json);
            // The int read back is cast to the enum without any range check.
            this.EventConditionType = ((EventConditionType) options["EventConditionType"].AsInt);
        }
    }
}
