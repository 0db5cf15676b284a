// Replacement for uFrame's JSON (a SimpleJSON-style node tree): reads and writes real JSON.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace uFrame.Json
{
    public abstract class JSONNode : IEnumerable<JSONNode>
    {
        public virtual JSONNode this[string key] { get => new JSONMissing(); set { } }
        public virtual JSONNode this[int index] { get => new JSONMissing(); set { } }
        public virtual int Count => 0;
        public virtual string Value { get => ""; set { } }
        public virtual void Add(string key, JSONNode item) { }
        public void Add(JSONNode item) { Add(null, item); }

        public virtual string AsString => Value;
        public virtual int AsInt => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : (int)AsFloat;
        public virtual float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
        public virtual double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0d;
        public virtual bool AsBool => bool.TryParse(Value, out var v) ? v : !string.IsNullOrEmpty(Value) && Value != "0";

        /// <summary>A vector written as "x,y,z".</summary>
        public UnityEngine.Vector3 AsVector3
        {
            get
            {
                var p = Value.Split(',').Select(v => float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f).ToArray();
                return p.Length == 3 ? new UnityEngine.Vector3(p[0], p[1], p[2]) : UnityEngine.Vector3.zero;
            }
        }

        public virtual IEnumerator<JSONNode> GetEnumerator() { return Enumerable.Empty<JSONNode>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        internal abstract void Write(StringBuilder sb);
        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return d?.Value; }

        public static bool operator ==(JSONNode a, object b)
        {
            bool an = ReferenceEquals(a, null) || a is JSONMissing;
            if (b == null) return an;
            return !an && ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s ?? "")
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    /// <summary>What a missing key or index reads as: equal to null, empty as a value.</summary>
    internal sealed class JSONMissing : JSONNode
    {
        internal override void Write(StringBuilder sb) { sb.Append("null"); }
    }

    public class JSONData : JSONNode
    {
        private string _value;
        private readonly bool _quoted;

        public JSONData(string value) { _value = value; _quoted = true; }
        public JSONData(int value) { _value = value.ToString(CultureInfo.InvariantCulture); }
        public JSONData(float value) { _value = value.ToString("R", CultureInfo.InvariantCulture); }
        public JSONData(double value) { _value = value.ToString("R", CultureInfo.InvariantCulture); }
        public JSONData(bool value) { _value = value ? "true" : "false"; }
        public JSONData(UnityEngine.Vector3 value) : this(string.Join(",", new[] { value.x, value.y, value.z }.Select(f => f.ToString("R", CultureInfo.InvariantCulture)))) { }

        public override string Value { get => _value; set => _value = value; }

        internal override void Write(StringBuilder sb)
        {
            if (_quoted) Quote(sb, _value);
            else sb.Append(_value);
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> _items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get => index >= 0 && index < _items.Count ? _items[index] : new JSONMissing();
            set { if (index >= 0 && index < _items.Count) _items[index] = value; else _items.Add(value); }
        }

        public override JSONNode this[string key] { get => new JSONMissing(); set => _items.Add(value); }
        public override int Count => _items.Count;
        public override void Add(string key, JSONNode item) { _items.Add(item); }
        public override IEnumerator<JSONNode> GetEnumerator() { return _items.GetEnumerator(); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < _items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                _items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> _items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            get
            {
                foreach (var kv in _items) if (kv.Key == key) return kv.Value;
                // Writing through a missing key (node["a"]["b"] = v) is dropped here, because the
                // returned JSONMissing ignores set; SimpleJSON's placeholder would instead add the
                // missing object to its parent.
                return new JSONMissing();
            }
            set => Add(key, value);
        }

        public override JSONNode this[int index] { get => index >= 0 && index < _items.Count ? _items[index].Value : new JSONMissing(); set { } }
        public override int Count => _items.Count;
        public IEnumerable<string> Keys => _items.Select(kv => kv.Key);

        public override void Add(string key, JSONNode item)
        {
            key = key ?? System.Guid.NewGuid().ToString();
            int i = _items.FindIndex(kv => kv.Key == key);
            if (i >= 0) _items[i] = new KeyValuePair<string, JSONNode>(key, item);
            else _items.Add(new KeyValuePair<string, JSONNode>(key, item));
        }

        public override IEnumerator<JSONNode> GetEnumerator() { return _items.Select(kv => kv.Value).GetEnumerator(); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < _items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                Quote(sb, _items[i].Key);
                sb.Append(':');
                _items[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return new JSONMissing();
            using (var doc = System.Text.Json.JsonDocument.Parse(json))
                return Convert(doc.RootElement);
        }

        private static JSONNode Convert(System.Text.Json.JsonElement e)
        {
            switch (e.ValueKind)
            {
                case System.Text.Json.JsonValueKind.Object:
                    var c = new JSONClass();
                    foreach (var p in e.EnumerateObject()) c.Add(p.Name, Convert(p.Value));
                    return c;
                case System.Text.Json.JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var item in e.EnumerateArray()) a.Add(Convert(item));
                    return a;
                case System.Text.Json.JsonValueKind.String:
                    return new JSONData(e.GetString());
                case System.Text.Json.JsonValueKind.True:
                    return new JSONData(true);
                case System.Text.Json.JsonValueKind.False:
                    return new JSONData(false);
                case System.Text.Json.JsonValueKind.Number:
                    // Numbers pass through double, so digits past its precision are lost
                    // (9007199254740993 is written back as 9007199254740992), whereas SimpleJSON
                    // keeps a number's text as it was read.
                    return new JSONData(e.GetDouble());
                default:
                    return new JSONMissing();
            }
        }
    }
}
