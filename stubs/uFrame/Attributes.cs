// Replacement for uFrame's inspector attributes: markers only, as in the engine's editor.
using System;

namespace uFrame.MVVM.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class UFGroup : Attribute { public UFGroup(string name) { } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class UFToggleGroup : Attribute { public UFToggleGroup(string name) { } }
}
