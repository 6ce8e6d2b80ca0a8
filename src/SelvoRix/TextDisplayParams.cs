/*
 * Holds the settings for showing one piece of text: its content, size, bold and inverted flags,
 * and alignment.
 */
using System.Runtime.CompilerServices;

namespace SelvoRix
{
    public class TextDisplayParams
    {
        public string Text;
        public TextDisplaySize Size;

        public bool Bold;
        public bool Inverted;

        public TextDisplayAlign Align;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextDisplayParams()
        {
            // Text starts empty rather than null, and Size starts Large. Bold and Inverted stay
            // false.
            Text = "";
            Size = TextDisplaySize.Large;
        }
    }
}
