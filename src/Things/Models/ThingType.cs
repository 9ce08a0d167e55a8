using System;

namespace Things.Models
{
    /// <summary>
    /// Reference to a thing by its uid; two ThingTypes with the same uid are equal.
    /// </summary>
    [Serializable]
    public class ThingType
    {
        public string Uid;

        public ThingType()
        {
        }

        public ThingType(string uid)
        {
            Uid = uid;
        }

        public override bool Equals(object obj)
        {
            return obj is ThingType other && other.Uid == Uid;
        }

        public override int GetHashCode()
        {
            return Uid == null ? 0 : Uid.GetHashCode();
        }

        public override string ToString()
        {
            return Uid;
        }
    }
}
