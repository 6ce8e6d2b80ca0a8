namespace HIDLib
{
    /// <summary>
    /// The state of a headset's buttons as its last report gave it.
    /// </summary>
    public class HIDButtonState
    {
        public bool Mute { get; set; }
    }
}
