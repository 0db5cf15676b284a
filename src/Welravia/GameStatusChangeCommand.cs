namespace Welravia
{
    using System;
    using uFrame.MVVM.Services;
    using uFrame.Kernel;
    using UnityEngine.Events;
    using uFrame.Json;
    using uFrame.MVVM;
#if PHOTON_UNITY_NETWORKING
#endif
    using UnityEngine;
    using uFrame.IOC;

    /// <summary>
    /// The different types of signals for the Service context
    /// </summary>
    [Serializable]
    public struct GameStatusChangeCommand : IJSonSerializable
    {
        private GameStatus _NextStatus;

        private EventType _NextEventType;

        private PopupType _NextPopupType;

        public GameStatus NextStatus
        {
            get
            {
                return _NextStatus;
            }
            set
            {
                _NextStatus = value;
            }
        }

        public EventType NextEventType
        {
            get
            {
                return _NextEventType;
            }
            set
            {
                _NextEventType = value;
            }
        }

        public PopupType NextPopupType
        {
            get
            {
                return _NextPopupType;
            }
            set
            {
                _NextPopupType = value;
            }
        }

        public string Serialize()
        {
            JSONClass node = new JSONClass();
            node.Add("NextStatus", new JSONData(((int)(this.NextStatus))));
            node.Add("NextEventType", new JSONData(((int)(this.NextEventType))));
            node.Add("NextPopupType", new JSONData(((int)(this.NextPopupType))));
            return node.ToString();
        }

        public void Deserialize(string json)
        {
            JSONNode node = JSON.Parse(json);
            this.NextStatus = ((GameStatus)(node["NextStatus"].AsInt));
            this.NextEventType = ((EventType)(node["NextEventType"].AsInt));
            this.NextPopupType = ((PopupType)(node["NextPopupType"].AsInt));
        }
    }

}
