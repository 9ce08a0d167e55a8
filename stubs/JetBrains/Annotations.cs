// Stand-in for JetBrains.Annotations: code-analysis markers with no behaviour.
using System;

namespace JetBrains.Annotations
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute { }
}
