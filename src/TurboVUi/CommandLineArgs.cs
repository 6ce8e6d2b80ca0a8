/*
 * Holds login values and a testing flag; the constructor starts the three strings empty, not null.
 */
namespace TurboVUi
{
    public class CommandLineArgs
    {
        public CommandLineArgs()
        {
            this.username = "";
            this.password = "";
            this.address = "";
        }

        public string username;
        public string password;
        public string address;
        public bool testing;
    }

}
