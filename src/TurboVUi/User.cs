/*
 * Identifies a party by boolean flags plus an id and a name: a radio by MOTOTRBO or MDC id, a
 * group, a base, a PC client or a gateway. Static factories set the flag combinations, and the
 * group, all-call and base factories build on CreateRadioId. Equals, GetHashCode and both
 * IsEqualTo methods look only at id and the isMDC, isMototrboRadio, isClient and isGroup flags,
 * while ToString and GetIdString choose a display form from the flags.
 */
using System;

using CustomSerializer;

namespace TurboVUi
{
    [Serializable]
    public class User
    {
        [FieldOrder(0)]public bool isMDC; // is the id MDC or Mototrbo
        [FieldOrder(1)]public bool isMototrboRadio;
        [FieldOrder(2)]public bool isClient;
        [FieldOrder(3)]public bool isBase;
        [FieldOrder(4)]public bool isGroup;
        [FieldOrder(5)]public bool isAdmin;
        [FieldOrder(6)]public bool isGateway; //indicates that this user is a gateway
        [FieldOrder(7)]public ulong id; //the id of the radio/base filled or 0 if unknown
        [FieldOrder(8)]public string name = ""; // The name of the radio/base/client if appropriate

        public static User CreateUnknownId()
        {
            return new User();
        }

        public static User CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE type, ulong id, string name)
        {
            User user = new User();
            // An id of 0 makes the user MDC whatever the type, so exactly one of isMDC and
            // isMototrboRadio is true for users built here; for example, MOTOTRBO_ID with id 0
            // gives isMDC true.
            user.isMDC = (type == XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MDC_ID || id == 0);
            user.isMototrboRadio = !user.isMDC;
            user.id = id;
            user.name = name;
            return user;
        }

        public static User CreateGroupId(ulong id, string name)
        {
            User user = CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, id, name);
            user.isGroup = true;
            return user;
        }

        public static User CreateDigitalGroupId(ulong id, string name)
        {
            return CreateGroupId(id, name);
        }
        public static User CreateMDCGroupId(ulong id, string name)
        {
            User user = CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MDC_ID, id, name);
            user.isGroup = true;
            return user;
        }

        public static User CreateAllCall()
        {
            // 0x00FFffff is 16777215; IsAllCall below also accepts 0xFF.
            return CreateGroupId(0x00FFffff, "");
        }

        public static User CreateBaseId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE type, ulong id, string name) 
        {

            User user = CreateRadioId(type, id, name);
            user.isBase = true;
            return user;
        }

        public static User CreateClientId(ulong id, string name)
        {
            // Client and gateway users skip CreateRadioId, so isMDC and isMototrboRadio stay false
            // and GetIdString prints the plain decimal id.
            return new User()
            {
                isClient = true,
                id = id,
                name = name
            };
        }

        public static User CreateGatewayId(ulong macLong, string name)
        {
            return new User()
            {
                isGateway = true,
                name = name,
                id = macLong
            };
        }

        public static bool IsAllCall(uint radioId)
        {
            // The static form checks only the number, while the instance form below also needs
            // isGroup, so a non-group user with id 0xFF is not an all call there.
            return (radioId == 0x00FFffff || radioId == 0xFF);
        }

        public bool IsAllCall()
        {
            if (isGroup && (id == 0xFFffff || id == 0xFF))
                return true;
            return false;
        }

        public User() { }
        public User(ulong id, String name) 
        {
            this.id = id;
            this.name = name;
        }

        public bool IsUnknown { get { return id == 0; } }

        public bool IsLocal
        {
            get { return isBase || isClient; }
        }
   
        public string ToDisplayString()
        {
            if (string.IsNullOrEmpty(name))
                return GetIdString();
            else
                return name;
        }

        public override string ToString()
        {
            // Each later matching test overwrites s, so precedence runs from MDC or MOTOTRBO id
            // plus name, to client name, to base, and id 0 overrides all; for example, a MOTOTRBO
            // base with id 5 and name "B" gives "5 <Base>", and a user with no flags and a nonzero
            // id stays "Unknown".
            string s = "Unknown";
            string idStr = GetIdString();

            if (isMDC)
                s = idStr + " " + name;
            if (isMototrboRadio && isGroup)
                s = idStr + " " + name;
            if (isMototrboRadio)
                s = idStr + " " + name;
            if (isClient)
                s = name;
            if (isBase)
                s = idStr + " <Base>";
            if (id == 0)
            {
                if (!string.IsNullOrEmpty(name))
                    s = name;
                else
                    s = "Unknown";
            }

            if (s != null)
                return s.Trim();
            return "null";
        }

        public string GetIdString()
        {
            // The id is cut to its low 32 bits, printed in uppercase hex padded to at least four
            // digits and prefixed with ~; for example, id 26 gives "~001A", and id 0x12345 gives
            // "~12345".
            if (isMDC)
                return "~" + Convert.ToString((long)(uint)id, 16).PadLeft(4, '0').ToUpper();
            else
                return id + "";
        }


        public static bool IsEqualTo(User u1, User u2)
        {
            if (u1 == null && u2 == null)
                return true;
            if (u1 == null || u2 == null)
                return false;
            return u1.IsEqualTo(u2);
        }

        public override bool Equals(object obj)
        {
            User user = obj as User;
            return (user != null && this.IsEqualTo(user));
        }

        public override int GetHashCode()
        {
            // The cast keeps the low 32 bits of id, and flag weights 1, 2, 4 and 8 are added on
            // top, so users equal under IsEqualTo always get the same code.
            int code = (int)id;
            if (isMDC)
                code++;
            if (isMototrboRadio)
                code += 2;
            if (isClient)
                code += 4;
            if (isGroup)
                code += 8;
            return code;
        }

        public bool IsEqualTo(User user)
        {
            // name, isBase, isAdmin and isGateway take no part, so two users differing only in
            // those compare equal.
            if (user != null && id == user.id && isMDC == user.isMDC && isMototrboRadio == user.isMototrboRadio && isClient == user.isClient
                    && isGroup == user.isGroup)
                return true;
            return false;
        }

        //overriding this so we dont needs PC.cs for offline mode.
        public virtual string GetToolTipText()
        {
            return "";
        }

        /// <summary>
        /// Copies all nine fields into a new User; cloning a PCUserEx returns a plain User without
        /// its extra fields.
        /// </summary>
        public User Clone() {
            return new User()
            {
                id = this.id,
                isAdmin = this.isAdmin,
                isBase = this.isBase,
                isClient = this.isClient,
                isGateway = this.isGateway,
                isGroup = this.isGroup,
                isMDC = this.isMDC,                
                isMototrboRadio = this.isMototrboRadio,
                name = this.name,
            };
        }

    }
}
