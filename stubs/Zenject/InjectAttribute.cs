// Stand-in for Zenject's [Inject] attribute: marks constructors, fields, properties, methods and
// parameters that the container fills; Id picks a binding made with WithId.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field |
                    AttributeTargets.Property | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
        public bool Optional { get; set; }
    }
}
