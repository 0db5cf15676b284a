// Replacement for Behavior Designer's shared variables (BehaviorDesigner.Runtime): SharedVariable, SharedVariable<T>
// and the concrete kinds the game's tasks and views use. A task and its tree share a variable by holding one instance.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        /// <summary>The name under which a tree or the global variables hold this variable.</summary>
        public string Name { get; set; }

        /// <summary>True when the task's field was left unassigned ("None").</summary>
        public bool IsNone { get; internal set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }

        public override object GetValue() { return Value; }

        public override void SetValue(object value) { Value = value == null ? default(T) : (T)value; }

        public override string ToString() { return Value == null ? "(null)" : Value.ToString(); }
    }

    public class SharedString : SharedVariable<string>
    {
    }

    public class SharedInt : SharedVariable<int>
    {
    }

    public class SharedFloat : SharedVariable<float>
    {
    }

    public class SharedBool : SharedVariable<bool>
    {
    }

    public class SharedRect : SharedVariable<Rect>
    {
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { Value = value }; }
    }

    public class SharedVector3List : SharedVariable<List<Vector3>>
    {
        public SharedVector3List() { Value = new List<Vector3>(); }
    }

    public class SharedGameObjectList : SharedVariable<List<GameObject>>
    {
        public SharedGameObjectList() { Value = new List<GameObject>(); }
    }
}
