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
    public struct UIPastSceneFilterCommand : IJSonSerializable
    {
        private bool _Enable;

        private UnityAction _EndCallback;

        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                _Enable = value;
            }
        }

        public UnityAction EndCallback
        {
            get
            {
                return _EndCallback;
            }
            set
            {
                _EndCallback = value;
            }
        }

        public string Serialize()
        {
            JSONClass node = new JSONClass();
            node.Add("Enable", new JSONData(this.Enable));
            return node.ToString();
        }

        public void Deserialize(string json)
        {
            JSONNode node = JSON.Parse(json);
            if ((node["Enable"] != null))
            {
                this.Enable = node["Enable"].AsBool;
            }
        }
    }

}
