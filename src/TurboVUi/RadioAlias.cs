/*
 * Serializable alias holding a name with both a MOTOTRBO id and an MDC id; CreateUser builds a
 * User from whichever id the address type selects.
 */
using System;
using CustomSerializer;

namespace TurboVUi
{
    [Serializable]
    public class RadioAlias
    {
        [FieldOrder(0)] public string name = "";
        [FieldOrder(1)] public uint mototrboId;
        [FieldOrder(2)] public uint mdc;
        [FieldOrder(3)] public bool isGroup;

        public User CreateUser(XCMP_CALLCTRL_REMOTE_ADDR_TYPE type)
        {
            // Any type other than MOTOTRBO_ID takes the mdc id, and CreateRadioId then marks the
            // user as MDC for such types or when the chosen id is 0.
            User user = User.CreateRadioId(type, type == XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID ? mototrboId : mdc, name);
			user.isGroup = isGroup;
			return user;
        }

        public RadioAlias() {}
        public RadioAlias(bool isGroup) { this.isGroup = isGroup; }


    }



}
