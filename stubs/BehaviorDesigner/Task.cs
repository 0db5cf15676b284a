// Replacement for Behavior Designer's task side (BehaviorDesigner.Runtime.Tasks): TaskStatus, Task with its
// lifecycle, Action, Conditional and the task attributes; TaskRunner runs one task's lifecycle for a test or the host.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    /// <summary>A node of a behaviour tree. Its owner is the tree component it runs under; whoever runs the task
    /// calls OnAwake once, then OnStart, OnUpdate (once a frame while it answers Running) and OnEnd.</summary>
    public abstract class Task
    {
        public Behavior Owner { get; set; }

        public GameObject gameObject => Owner != null ? Owner.gameObject : null;

        public Transform transform => Owner != null ? Owner.transform : null;

        public virtual void OnAwake() { }

        public virtual void OnStart() { }

        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }

        public virtual void OnEnd() { }

        public virtual void OnReset() { }

        public virtual void OnBehaviorComplete() { }

        public virtual void OnBehaviorRestart() { }

        public T GetComponent<T>() { return Owner != null ? Owner.GetComponent<T>() : default(T); }

        /// <summary>Runs the routine on the owner component, as a coroutine of the tree.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (Owner == null)
            {
                throw new InvalidOperationException(GetType().Name + " has no owner to run a coroutine on");
            }
            return Owner.StartCoroutine(routine);
        }

        /// <summary>Gives every shared-variable field left null an unassigned ("None") variable, as a tree asset does.</summary>
        internal void FillSharedVariables()
        {
            for (var t = GetType(); t != null && t != typeof(Task); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(SharedVariable).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract || f.IsInitOnly || f.GetValue(this) != null)
                    {
                        continue;
                    }
                    var variable = (SharedVariable)Activator.CreateInstance(f.FieldType);
                    variable.IsNone = true;
                    f.SetValue(this, variable);
                }
            }
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string description) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class TaskIconAttribute : Attribute
    {
        public TaskIconAttribute(string iconPath) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequiredComponentAttribute : Attribute
    {
        public RequiredComponentAttribute(Type componentType) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}

namespace BehaviorDesigner.Runtime
{
    using BehaviorDesigner.Runtime.Tasks;

    /// <summary>Runs one task's lifecycle once, as its tree would: OnAwake and OnStart, then OnUpdate once a simulated
    /// frame while it answers Running, then OnEnd. The tree assets are not rebuilt, so a test or the host does this.</summary>
    public static class TaskRunner
    {
        public static TaskStatus Run(Task task, Behavior owner, float maxSeconds = 60f)
        {
            task.Owner = owner;
            task.FillSharedVariables();
            task.OnAwake();
            task.OnStart();
            var status = task.OnUpdate();
            float end = Time.time + maxSeconds;
            while (status == TaskStatus.Running && Time.time < end)
            {
                EngineLoop.Step();
                status = task.OnUpdate();
            }
            task.OnEnd();
            return status;
        }
    }
}
