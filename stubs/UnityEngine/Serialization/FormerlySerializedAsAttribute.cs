// Stand-in for UnityEngine.Serialization.FormerlySerializedAs: a marker.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// oldName is dropped here, while Unity keeps it as a property.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
