/*
 * Serializable messages describing a whole radio screen: an ordered array of lines, top first,
 * where each line pairs its text with a style made of size, alignment and flags.
 */
using System;
using CustomSerializer;

namespace TurboVUi
{
    [Serializable]
    public class RadioDisplayStyleMsg
    {
        [FieldOrder(0)]public TextSize Size;
        [FieldOrder(1)]public TextAlign Align;
        [FieldOrder(2)]public RadioDisplayStyleFlagsMsgEnum Flags;

        public RadioDisplayStyleMsg() { }

        public RadioDisplayStyleMsg(TextSize size, TextAlign align, RadioDisplayStyleFlagsMsgEnum flags)
        {
            Size = size;
            Align = align;
            Flags = flags;
        }
    }

    [Serializable]
    public class RadioDisplayLineMsg
    {
        [FieldOrder(0)]public string Text = "";
        /// <summary>
        /// The style defaults to a new style object, so a line built without arguments never has a
        /// null Style.
        /// </summary>
        [FieldOrder(1)]public RadioDisplayStyleMsg Style = new RadioDisplayStyleMsg();

        public RadioDisplayLineMsg() { }

        public RadioDisplayLineMsg(string text, RadioDisplayStyleMsg style)
        {
            Text = text;
            Style = style;
        }
    }

    /// <summary>
    /// Version 2 display: the whole screen, top line first.
    /// </summary>
    [Serializable]
    public class RadioDisplay2Msg
    {
        /// <summary>
        /// The array starts empty, meaning a screen with no lines rather than null.
        /// </summary>
        [FieldOrder(0)]public RadioDisplayLineMsg[] lines = new RadioDisplayLineMsg[0];

        public RadioDisplay2Msg() { }

        public RadioDisplay2Msg(RadioDisplayLineMsg[] lines)
        {
            this.lines = lines;
        }
    }
}
