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
    /// The different types of signals for the GameService context
    /// </summary>
    [Serializable]
    public struct InGameStartReadyEvent : IJSonSerializable
    {
        private InGameStartReadyEventState _State;

        public InGameStartReadyEventState State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }

        public string Serialize()
        {
            JSONClass node = new JSONClass();
            node.Add("State", new JSONData(((int)(this.State))));
            return node.ToString();
        }

        public void Deserialize(string json)
        {
            JSONNode node = JSON.Parse(json);
            this.State = ((InGameStartReadyEventState)(node["State"].AsInt));
        }
    }

}
