namespace SelvoRix
{
    public enum TextDisplaySize
    {
        Small,
        Medium,
        Large
    }
}
