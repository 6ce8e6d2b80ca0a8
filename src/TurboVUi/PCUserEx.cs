/*
 * Extends User with details of a logged-in client computer: login time, priority, machine name,
 * machine user and IP list. The constructor takes identity from a User and marks the result as a
 * client, and GetToolTipText replaces the base's empty text with these details, one per line.
 */
using System;

using CustomSerializer;



namespace TurboVUi
{
    [Serializable]
    public class PCUserEx : User
    {     
        [FieldOrder(0)]public DateTime loginTime = DateTime.Now;  
        [FieldOrder(1)]public byte priority; // 0-highest, 5-lowest        
        [FieldOrder(2)]public string computerName = "";
        [FieldOrder(3)]public string computerUser = "";
        [FieldOrder(4)]public string[] ip = new string[0];

        public PCUserEx() { }

        /// <summary>
        /// Only id, name and isAdmin are taken from user; a null user leaves them at their
        /// defaults, while isClient is set to true either way.
        /// </summary>
        public PCUserEx(User user, DateTime loginTime, string compName, string compUser, string[] ip, byte priority)
        {
            if (user != null)
            {
                this.id = user.id;
                this.name = user.name;
                this.isAdmin = user.isAdmin;
            }
            this.loginTime = loginTime;
            this.isClient = true;        
            this.computerName = compName;
            this.computerUser = compUser;
            this.ip = ip;
            this.priority = priority;

        }
        public override string GetToolTipText()
        {
            string str = "";
            // loginTime is converted to local time for both the date part and the time part; each
            // IP address then gets its own line.
            str += "Login time: " + loginTime.ToLocalTime().ToShortDateString() + " " + loginTime.ToLocalTime().ToLongTimeString() + "\n";
            str += "Computer User: " + computerUser + "\n";
            str += "Computer Name: " + computerName + "\n";
            foreach (string ipaddr in ip)
                str += ipaddr + "\n";
            return str;           
        }

        string GetElapsedStr(TimeSpan time)
        {
            // Up to 60 seconds reports seconds, up to 180 minutes reports minutes, beyond that
            // hours; Math.Round rounds halves to even, so 150 seconds gives 2.5 minutes and prints
            // "2 minutes".
            if (time.TotalSeconds <= 60)
                return Math.Round(time.TotalSeconds) + " seconds";
            if (time.TotalMinutes <= 180)
                return Math.Round(time.TotalMinutes) + " minutes";         
            return Math.Round(time.TotalHours) + " hours";   
        }

        

       

    }
}
