// Replacement for uFrame's serializer stream: view model state written to and read from real JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using uFrame.Json;
using uFrame.MVVM.ViewModels;

namespace uFrame.Kernel.Serialization
{
    public interface ISerializerStream
    {
        bool DeepSerialize { get; set; }
        void SerializeString(string name, string value);
        void SerializeInt(string name, int value);
        void SerializeBool(string name, bool value);
        void SerializeFloat(string name, float value);
        void SerializeObject(string name, ViewModel value);
        void SerializeArray<T>(string name, IEnumerable<T> items) where T : ViewModel;
        string DeserializeString(string name);
        int DeserializeInt(string name);
        bool DeserializeBool(string name);
        float DeserializeFloat(string name);
        T DeserializeObject<T>(string name) where T : ViewModel;
        IEnumerable<T> DeserializeObjectArray<T>(string name) where T : ViewModel;
    }

    public class JsonStream : ISerializerStream
    {
        private JSONNode _node;

        public JsonStream() { _node = new JSONClass(); }
        public JsonStream(string json) { _node = JSON.Parse(json); }

        public bool DeepSerialize { get; set; } = true;

        /// <summary>Creates the view models that DeserializeObject reads; without one, nested objects are skipped.</summary>
        public Func<Type, ViewModel> ViewModelFactory { get; set; }

        public void SerializeString(string name, string value) { _node.Add(name, new JSONData(value ?? "")); }
        public void SerializeInt(string name, int value) { _node.Add(name, new JSONData(value)); }
        public void SerializeBool(string name, bool value) { _node.Add(name, new JSONData(value)); }
        public void SerializeFloat(string name, float value) { _node.Add(name, new JSONData(value)); }

        public void SerializeObject(string name, ViewModel value)
        {
            if (value == null) return;
            var outer = _node;
            _node = new JSONClass();
            value.Write(this);
            outer.Add(name, _node);
            _node = outer;
        }

        public void SerializeArray<T>(string name, IEnumerable<T> items) where T : ViewModel
        {
            var outer = _node;
            var array = new JSONArray();
            foreach (var item in items)
            {
                _node = new JSONClass();
                item.Write(this);
                array.Add(_node);
            }
            _node = outer;
            _node.Add(name, array);
        }

        public string DeserializeString(string name) { return _node[name] == null ? null : _node[name].Value; }
        public int DeserializeInt(string name) { return _node[name].AsInt; }
        public bool DeserializeBool(string name) { return _node[name].AsBool; }
        public float DeserializeFloat(string name) { return _node[name].AsFloat; }

        public T DeserializeObject<T>(string name) where T : ViewModel
        {
            var inner = _node[name];
            if (inner == null || ViewModelFactory == null) return null;
            return (T)Read(typeof(T), inner);
        }

        public IEnumerable<T> DeserializeObjectArray<T>(string name) where T : ViewModel
        {
            var inner = _node[name];
            if (inner == null || ViewModelFactory == null) return Enumerable.Empty<T>();
            return inner.Select(n => (T)Read(typeof(T), n)).ToList();
        }

        private ViewModel Read(Type type, JSONNode node)
        {
            var vm = ViewModelFactory(type);
            var outer = _node;
            _node = node;
            vm.Read(this);
            _node = outer;
            return vm;
        }

        public override string ToString() { return _node.ToString(); }
    }
}
