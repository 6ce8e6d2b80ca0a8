using System;

namespace TurboVUi
{
    /// <summary>
    /// Messages that only an admin account may send.
    /// </summary>
    public interface AdminBaseMessage
    {
    }

    /// <summary>
    /// Messages still allowed while a client is in an audio-only client mode.
    /// </summary>
    public interface AudioOnlyClientModeMessage
    {
    }

    /// <summary>
    /// Text that names an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public string Value { get; private set; }

        public StringValueAttribute(string value)
        {
            Value = value;
        }
    }
}
