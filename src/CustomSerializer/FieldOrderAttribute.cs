using System;

namespace CustomSerializer
{
    /// <summary>
    /// Position of a field in the compact form; numbered from 0 within each declaring class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FieldOrderAttribute : Attribute
    {
        public int Order { get; private set; }

        public FieldOrderAttribute(int order)
        {
            Order = order;
        }
    }
}
