/*
 * Loads six icons once into a shared static list and maps a user's flags to a position in that
 * list, so views can show PC users, groups and radios with matching pictures. The index methods
 * return ImageIndex values cast to int, which serve directly as positions both in the built
 * ImageList and in GetImageFromIndex.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace TurboVUi
{
    public class TurboVUi_Client_Helper
    {
        private static List<Image> images;
        static TurboVUi_Client_Helper()
        {
            images = new List<Image>();

            var resources = new ResourceManager(typeof(Program).Assembly.GetName().Name + ".Properties.Resources", typeof(TurboVUi.Properties.Resources).Assembly);

            // The order of these Add calls fixes each image's position; ImageIndex values are used
            // as indexes into this list, so reordering here changes which picture each index
            // shows.
            images.Add((Image)resources.GetObject("user_empty"));
            images.Add((Image)resources.GetObject("pc_admin"));
            images.Add((Image)resources.GetObject("pc_standard"));
            images.Add((Image)resources.GetObject("radio_group"));
            images.Add((Image)resources.GetObject("radio_user_available"));
            images.Add((Image)resources.GetObject("radio_user_unavailable"));
        }

        public static ImageList GetUserImageList()
        {
            var list = new ImageList()
            {
                ColorDepth = ColorDepth.Depth32Bit,
                ImageSize = new Size(26, 21)
            };

            // Images are copied in list order, so positions in the ImageList line up with
            // ImageIndex values.
            list.Images.AddRange(images.ToArray());

            return list;
        }

        public static Image GetImageFromIndex(int idx)
        {
            // The list indexer throws ArgumentOutOfRangeException for any index outside 0 to 5.
            return images[idx];
        }

        public static Image GetImageFromUser(User u, bool isAvailable)
        {
            return images[GetImageIndexFromUser(u, isAvailable)];
        }

        /// <summary>
        /// Checks run in order, so a user flagged as both client and group gets a PC icon; a user
        /// matching no flag falls back to the empty-user image.
        /// </summary>
        public static int GetImageIndexFromUser(User u, bool isAvailable)
        {
            if (u.isClient)
                return GetUserImageIndex(u.isAdmin);

            if (u.isGroup)
                return GetGroupImageIndex();

            if (u.isMototrboRadio || u.isMDC)
                return GetRadioImageIndex(isAvailable);

            return (int)ImageIndex.EmptyUser;
        }

        public static int GetUserImageIndex(bool isAdmin)
        {
            if (!isAdmin)
                return (int)ImageIndex.Standard_PC_User;
            else
                return (int)ImageIndex.Admin_PC_User;
        }

        public static int GetRadioImageIndex(bool available)
        {
            if (!available)
                return (int)ImageIndex.Radio_User_Unavailable;
            else
                return (int)ImageIndex.Radio_User_Available;
        }

        public static int GetGroupImageIndex()
        {
            return (int)ImageIndex.Radio_Group;
        }

    }
}
