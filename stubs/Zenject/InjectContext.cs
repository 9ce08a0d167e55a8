// Stand-in for Zenject's InjectContext: what is being resolved, for whom, in which container.
using System;

namespace Zenject
{
    public class InjectContext
    {
        /// <summary>The container the request was made in.</summary>
        public DiContainer Container { get; set; }
        /// <summary>The type being asked for.</summary>
        public Type MemberType { get; set; }
        /// <summary>The name of the field, property or parameter being filled, if any.</summary>
        public string MemberName { get; set; }
        /// <summary>The type that receives the value (null for a direct Resolve).</summary>
        public Type ObjectType { get; set; }
        /// <summary>The object being filled, when it already exists (field/method injection).</summary>
        public object ObjectInstance { get; set; }
        public object Identifier { get; set; }
        public bool Optional { get; set; }
        public InjectContext ParentContext { get; set; }

        public InjectContext()
        {
        }

        public InjectContext(DiContainer container, Type memberType)
        {
            Container = container;
            MemberType = memberType;
        }

        public InjectContext(DiContainer container, Type memberType, object identifier)
        {
            Container = container;
            MemberType = memberType;
            Identifier = identifier;
        }
    }
}
