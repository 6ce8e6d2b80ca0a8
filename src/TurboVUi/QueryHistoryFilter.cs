namespace TurboVUi
{
    public enum QueryHistoryFilter : int
    {
        //Intended to return Everything.
        All = 0,
        //Only texts.
        Texts = 1,
        //Only audio.
        Audio = 2,
        Attachment = 3
    }
}
