namespace TurboVUi
{
    /// <summary>
    /// Slots of the user image list, in the order TurboVUi_Client_Helper adds the images.
    /// </summary>
    public enum ImageIndex
    {
        EmptyUser,
        Admin_PC_User,
        Standard_PC_User,
        Radio_Group,
        Radio_User_Available,
        Radio_User_Unavailable
    }
}
