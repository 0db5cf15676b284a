namespace Welravia
{
    using uFrame.MVVM.Services;
    using uFrame.Kernel;
    using UnityEngine.Events;
    using uFrame.Json;
    using uFrame.MVVM;
#if PHOTON_UNITY_NETWORKING
#endif
    using UnityEngine;
    using uFrame.IOC;

    public struct UIFlashbackCommand : IJSonSerializable
    {
        private UnityAction _EndCallback;

        private bool _Enable;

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
