// Replacement for Behavior Designer's tree components and variable stores (BehaviorDesigner.Runtime): Behavior,
// BehaviorTree and GlobalVariables. A tree holds its variables, its group, its running state and its event
// handlers; the tree asset (its tasks) is not rebuilt.
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>Variables by name, as a tree or the global variables hold them.</summary>
    internal sealed class VariableTable
    {
        private readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();

        public SharedVariable Get(string name)
        {
            return name != null && _variables.TryGetValue(name, out var v) ? v : null;
        }

        /// <summary>A variable of the same kind already held takes the new value (so whoever holds it sees the change);
        /// otherwise the given variable is held under the name.</summary>
        public void Set(string name, SharedVariable item)
        {
            if (item == null)
            {
                _variables.Remove(name);
                return;
            }
            if (_variables.TryGetValue(name, out var existing) && existing != item && existing.GetType() == item.GetType())
            {
                existing.SetValue(item.GetValue());
                return;
            }
            item.Name = name;
            _variables[name] = item;
        }
    }

    public abstract class Behavior : MonoBehaviour
    {
        private readonly VariableTable _variables = new VariableTable();
        private readonly Dictionary<string, List<System.Action>> _handlers = new Dictionary<string, List<System.Action>>();
        private readonly Dictionary<string, List<(Type type, Action<object> handler)>> _argHandlers =
            new Dictionary<string, List<(Type, Action<object>)>>();

        /// <summary>Tells apart several trees on one object.</summary>
        public int Group { get; set; }

        /// <summary>Running while the behaviour is enabled, Inactive before and after.</summary>
        public TaskStatus ExecutionStatus { get; private set; } = TaskStatus.Inactive;

        /// <summary>Unity's Start message (or the game's own call): the tree starts, as one set to start when enabled.</summary>
        public void Start()
        {
            EnableBehavior();
        }

        public void EnableBehavior()
        {
            ExecutionStatus = TaskStatus.Running;
        }

        public void DisableBehavior()
        {
            ExecutionStatus = TaskStatus.Inactive;
        }

        public SharedVariable GetVariable(string name) { return _variables.Get(name); }

        public void SetVariable(string name, SharedVariable item) { _variables.Set(name, item); }

        public void RegisterEvent(string name, System.Action handler)
        {
            if (!_handlers.TryGetValue(name, out var list))
            {
                _handlers[name] = list = new List<System.Action>();
            }
            list.Add(handler);
        }

        public void RegisterEvent<T>(string name, Action<T> handler)
        {
            if (!_argHandlers.TryGetValue(name, out var list))
            {
                _argHandlers[name] = list = new List<(Type, Action<object>)>();
            }
            list.Add((typeof(T), arg => handler((T)arg)));
        }

        /// <summary>Calls every handler registered without an argument under the name.</summary>
        public void SendEvent(string name)
        {
            if (!_handlers.TryGetValue(name, out var list))
            {
                return;
            }
            foreach (var handler in list.ToArray())
            {
                handler();
            }
        }

        /// <summary>Calls every handler registered with one argument under the name whose argument type takes the value
        /// (as the tree's own send-event tasks do).</summary>
        public void SendEvent<T>(string name, T arg)
        {
            if (!_argHandlers.TryGetValue(name, out var list))
            {
                return;
            }
            foreach (var (type, handler) in list.ToArray())
            {
                if (arg == null ? !type.IsValueType : type.IsInstanceOfType(arg))
                {
                    handler(arg);
                }
            }
        }
    }

    public class BehaviorTree : Behavior
    {
    }

    /// <summary>The variables every tree shares, by name.</summary>
    public sealed class GlobalVariables
    {
        private static GlobalVariables _instance;
        private readonly VariableTable _variables = new VariableTable();

        public static GlobalVariables Instance => _instance ?? (_instance = new GlobalVariables());

        public SharedVariable GetVariable(string name) { return _variables.Get(name); }

        public void SetVariable(string name, SharedVariable value) { _variables.Set(name, value); }
    }
}
