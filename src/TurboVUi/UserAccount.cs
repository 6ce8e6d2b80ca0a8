/*
 * Serializable login account: user name, password, admin flag and a priority byte that starts at
 * 5; the three-argument constructor leaves priority at that default.
 */
using System;

using CustomSerializer;



namespace TurboVUi
{
    [Serializable]
    public class UserAccount
    {        
        [FieldOrder(0)] public string user = ""; // The user name
        [FieldOrder(1)] public string password = "";
        [FieldOrder(2)] public byte priority = 5; // Obsolete

        [FieldOrder(3)] public bool isAdmin;

        public UserAccount() { }

        public UserAccount(string user, string password, bool isAdmin)
        {
            this.user = user;
            this.password = password;
            this.isAdmin = isAdmin;

        }

    }
}
