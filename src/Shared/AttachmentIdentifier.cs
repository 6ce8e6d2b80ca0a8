/*
 * Names one attachment of one user and lets that pair act as a dictionary key: == compares the
 * user by reference and the ID with its own ==, and Equals and != build on ==, so all three agree.
 */
using System;

namespace Shared
{
    public class AttachmentIdentifier
    {
        public TurboVUi.User user;
        public TurboVUi.AttachmentID attachment_id;
        public AttachmentIdentifier(TurboVUi.User user, TurboVUi.AttachmentID attachment_id)
        {
            this.user = user;
            this.attachment_id = attachment_id;
        }
        public bool isValid()
        {
            return attachment_id.isValid() && user!=null;
        }
        public static bool operator ==(AttachmentIdentifier a, AttachmentIdentifier b)
        {
            // The object casts force a reference check, so two different User objects never match,
            // even if they hold the same data.
            if (!(a is null) && !(b is null))
                if ((object)a.user == (object)b.user && a.attachment_id == b.attachment_id)
                    return true;
                else
                    return false;
            if (a is null && b is null)
                return true;

            return false;
        }
        public static bool operator !=(AttachmentIdentifier a, AttachmentIdentifier b)
        {
            return !(a==b);
        }
        override public bool Equals(Object obj)
        {
            // A null obj fails the is test, so it returns false.
            if (!(obj is AttachmentIdentifier))
                return false;
            else
                return (this == (AttachmentIdentifier)obj);
        }
        public override int GetHashCode()
        {
            // Both hashes are added as long, so the sum cannot overflow int.
            return ((long)user.GetHashCode() + (long)attachment_id.GetHashCode()).GetHashCode();
        }
        public override string ToString()
        {
            return user.ToString() + "_" + attachment_id.ToString();
        }
    }
}
