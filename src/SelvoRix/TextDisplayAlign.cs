namespace SelvoRix
{
    public enum TextDisplayAlign
    {
        Left,
        Right,
        Center
    }
}
