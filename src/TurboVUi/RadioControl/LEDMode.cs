/*
 * Three states an LED can take: off, lit, or blinking.
 */
namespace TurboVUi.RadioControl
{
    public enum LEDMode
    {
        Off,
        On,
        Blink
    }
}
