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
    /// The different types of signals for the ConversationManager context
    /// </summary>
    [Serializable]
    public struct FindValidConversationCommand : IJSonSerializable
    {
        private string _AvailableConversationList;

        private IConversationTrigger _Sender;

        public string AvailableConversationList
        {
            get
            {
                return _AvailableConversationList;
            }
            set
            {
                _AvailableConversationList = value;
            }
        }

        public IConversationTrigger Sender
        {
            get
            {
                return _Sender;
            }
            set
            {
                _Sender = value;
            }
        }

        public string Serialize()
        {
            JSONClass node = new JSONClass();
            node.Add("AvailableConversationList", new JSONData(this.AvailableConversationList));
            return node.ToString();
        }

        public void Deserialize(string json)
        {
            JSONNode node = JSON.Parse(json);
            if ((node["AvailableConversationList"] != null))
            {
                this.AvailableConversationList = node["AvailableConversationList"].AsString;
            }
        }
    }

}
