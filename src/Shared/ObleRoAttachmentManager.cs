/*
 * Keeps incoming attachment transfers keyed by sender and attachment id, puts numbered packets
 * back in order and can write them to a file. BeginAttachment creates or reuses an entry.
 * AddToAttachmentStream passes packets through a reorder buffer into processBytes, and
 * EndAttachment closes the writer. A 10-second timer ends transfers idle for 5 seconds and drops
 * ended ones once their last packet is 60 seconds old. The dictionary is guarded by locking on the
 * instance, and only transfers begun after SaveAttachmentToDisk are written to disk.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.IO;
using TurboVUi;
using System.Diagnostics;
using FileLogLib;

namespace Shared
{
    public class ObleRoAttachmentManager
    {
        /// <summary>
        /// Raised with an entry so subscribers can set its properties. When an existing stream is
        /// reused, it receives a fresh object that is not kept.
        /// </summary>
        public event OnSetAttachmentPropertiesDel OnSetAttachmentProperties;
        public event Action<AttachmentID> OnBeginAttachment;

        public IAttachment Attachment { get; private set; }

        /// <summary>
        /// All transfers, keyed by sender and attachment id. Every read or change takes lock(this),
        /// and entries stay after they end until the timer removes them.
        /// </summary>
        private Dictionary<AttachmentIdentifier, AttachmentData> hash = new Dictionary<AttachmentIdentifier, AttachmentData>();
        private bool saveAttachmentToFile;
        private string attachmentLogPath = "";
        private bool Debug;
        private System.Timers.Timer timer;
        private string permanentImagePath = "";
        public ObleRoAttachmentManager(IAttachment attachment)
        {
            if (attachment == null)
            {
                throw new ArgumentNullException("attachment");
            }
            Attachment = attachment;
            // Checks idle transfers every 10 seconds. Elapsed runs on a pool thread, so
            // timer_Elapsed shares hash with callers under the same lock.
            timer = new System.Timers.Timer(10000);
            timer.Elapsed += timer_Elapsed;
            timer.Start();
        }

        /// <summary>
        /// Turns on file output for transfers begun after this call. BeginAttachment chooses the
        /// permanent folder or the log folder for each transfer. A null or empty path throws before
        /// any field changes, so the earlier settings stay as they were.
        /// </summary>
        public void SaveAttachmentToDisk(string attachmentLogPath, string permanentImagePath)
        {
            if (string.IsNullOrEmpty(attachmentLogPath))
            {
                throw new ArgumentNullException("attachmentLogPath");
            }
            if (string.IsNullOrEmpty(permanentImagePath))
            {
                throw new ArgumentNullException("permanentImagePath");
            }
            this.saveAttachmentToFile = true;
            this.attachmentLogPath = attachmentLogPath;
            this.permanentImagePath = permanentImagePath;
        }

        /// <summary>
        /// Returns the entry of another sender that already carries the same attachment id, so one
        /// attachment relayed through several users is collected once. Gives the first match in
        /// dictionary order, or null when there is none or the scan throws.
        /// </summary>
        private AttachmentData GetCopyOfPreviousAttachmentStream(User user, AttachmentID attachment_id)
        {
            try
            {
                lock (this)
                {
                    foreach (AttachmentIdentifier existingKey in hash.Keys)
                    {
                        if (existingKey.attachment_id == attachment_id && existingKey.user != user)
                        {
                            return hash[existingKey];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Deletes the file named after the attachment id from the permanent folder or the log
        /// folder. Unlike the other members it does not swallow errors: a missing folder or a
        /// failed delete is logged and then thrown to the caller.
        /// </summary>
        public void DeleteAttachment(AttachmentID attachment_id, bool isPermanent)
        {
            var path = attachmentLogPath;
            if (isPermanent)
            {
                path = permanentImagePath;
            }
            
            if (Directory.Exists(path))
            {
                try
                {
                    File.Delete(Path.Combine(path, attachment_id.ToString()));
                }
                catch (Exception ex)
                {
                    FileLog.Error(ex.ToString());
                    throw ex;
                }
            }
            else
            {
                FileLog.Error("Directory does not exist: " + path);
                throw new Exception("Directory does not exist: " + path);
            }
        }

        /// <summary>
        /// Starts a transfer for this sender and id, or returns the one another sender already
        /// opened. A new entry is reset, filled in by subscribers, given a file writer if saving is
        /// on, and announced through OnBeginAttachment. Returns null when the id is already enabled
        /// or any step throws.
        /// </summary>
        public AttachmentData BeginAttachment(User user, AttachmentID attachment_id, bool isPermanent)
        {
            try
            {

                // Checked before creating, so a second sender for the same id never gets an entry
                // of its own.
                AttachmentData previousStream = this.GetCopyOfPreviousAttachmentStream(user, attachment_id);
                if (previousStream != null)
                {
                    //Don't add to the Attachment manager, but set the properties
                    AttachmentData tmp = new AttachmentData();
                    if (OnSetAttachmentProperties != null)
                    {
                        OnSetAttachmentProperties(tmp);
                    }
                    return previousStream;
                }
                else
                {
                    AttachmentData d = this.GetAttachmentData(new AttachmentIdentifier(user, attachment_id), true);
                    // An entry that is still enabled means the id is in use. A disabled one left
                    // over from an earlier transfer is reset and used again.
                    if (d != null && !d.enabled)
                    {
                        if (Debug)
                        {
                            Console.WriteLine("Start: {0}", attachment_id);
                        }
                        d.enabled = true;
                        d.totalBytes = 0;
                        // -1 means no sequence yet, so the first packet is accepted whatever its
                        // number.
                        d.lastDataPacket = -1;
                        d.pushedBytes.Clear();
                        
                        if (OnSetAttachmentProperties != null)
                        {
                            OnSetAttachmentProperties(d);
                        }

                        var path = attachmentLogPath;
                        if (isPermanent)
                        {
                            path = permanentImagePath;
                        }
                        
                        // Folder failures are only logged; the transfer goes on without a writer
                        // and its bytes are still counted.
                        if (saveAttachmentToFile && path != "")
                        {

                            if (Directory.Exists(path))
                            {
                                try
                                {
                                    var filename = Path.Combine(path, attachment_id.ToString());
                                    d.AttachmentWriter = Attachment.CreateAttachmentFileWriter(filename);
                                }
                                catch (Exception ex)
                                {
                                    FileLog.Error(ex.ToString());
                                }
                            }
                            else
                            {
                                FileLog.Error("Directory does not exist: " + path);
                            }

                        }

                        if (OnBeginAttachment != null)
                        {
                            OnBeginAttachment(attachment_id);
                        }

                        return d;
                    }
                    else
                    {

                        FileLog.Error("AttachmentManager.BeginAttachment(): attachment_id already in use.  " + attachment_id);
                    }
                }
            }
            catch (Exception ex)
            {
                FileLog.Error(ex.ToString());
            }
           
            return null;
        }

        /// <summary>
        /// Only looks up an entry and never creates one. The packet goes on only while the transfer
        /// is enabled and its number is above the last one written, so repeats and stale packets
        /// are dropped. Returns the entry, or null when the id is unknown.
        /// </summary>
        public AttachmentData AddToAttachmentStream(User user, AttachmentID attachment_id, byte[] buff, int pNum)
        {
            AttachmentData data = null;
            try
            {
                AttachmentIdentifier ai = new AttachmentIdentifier(user, attachment_id);
                data = this.GetAttachmentData(ai);
                if (data != null && data.enabled)
                {
                    if (pNum > data.lastDataPacket)
                    {
                        this.AddToAttachmentStream(data, buff, pNum);
                    }
                }
            }
            catch (Exception)
            {
            }
            return data;
        }

        /// <summary>
        /// Writes packets in sequence and parks any gaps in pushedBytes. Example: with
        /// lastDataPacket at 3, packet 5 is stored. When 4 arrives it is written and lastDataPacket
        /// becomes 4; the recursive call then takes 5 from the store and writes it, leaving
        /// lastDataPacket at 5. Errors are swallowed.
        /// </summary>
        public void AddToAttachmentStream(AttachmentData data, byte[] buff, int pNum)
        {
            try
            {
                bool goodData = false;
                // While lastDataPacket is 0 or -1 no sequence is set yet, so any packet number is
                // taken as the start.
                if (data.lastDataPacket > 0)
                {
                    if (data.lastDataPacket + 1 == pNum)
                    {
                        goodData = true;
                    }
                }
                else
                {
                    goodData = true;
                }

                if (goodData)
                {
                    data.lastDataPacket = pNum;
                    processBytes(data, buff);
                }
                else
                {
                    // If a packet is already parked, the first copy is kept.
                    if (!data.pushedBytes.ContainsKey(pNum))
                    {
                        data.pushedBytes.Add(pNum, buff);
                    }
                }

                if (data.lastDataPacket > 0 && data.pushedBytes.Count > 0)
                {
                    int next = data.lastDataPacket + 1;
                    // Each recursive call drains one more consecutive packet, so a run of stored
                    // packets is all written in one call chain.
                    if (data.pushedBytes.ContainsKey(next))
                    {
                        byte[] parkedPacket = data.pushedBytes[next];
                        data.pushedBytes.Remove(next);
                        AddToAttachmentStream(data, parkedPacket, next);
                    }
                    
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Restarts the idle stopwatch that the timer reads, adds to the byte count, and appends to
        /// the file when a writer exists. A failed write is logged.
        /// </summary>
        private void processBytes(AttachmentData data, byte[] buff)
        {
            try
            {
                data.lastSeenData.Reset();
                data.lastSeenData.Start();
                data.totalBytes += buff.Length;
                if (saveAttachmentToFile && data.AttachmentWriter != null)
                {
                    data.AttachmentWriter.Write(buff);
                }
            }
            catch (Exception ex)
            {
                FileLog.Error(ex.ToString());
            }
        }

        public bool EndAttachment(User user, AttachmentID attachment_id)
        {
            return EndAttachment(new AttachmentIdentifier(user, attachment_id));
        }


        /// <summary>
        /// Marks the entry disabled and closes its writer. The entry itself is kept, so its
        /// counters stay readable until the timer removes it. Returns true whenever the entry
        /// exists, even if closing the writer fails.
        /// </summary>
        public bool EndAttachment(AttachmentIdentifier attachmentIdentifier)
        {
            try
            {
                AttachmentData d = this.GetAttachmentData(attachmentIdentifier);
                if (d != null)
                {
                    d.enabled = false;
                    try
                    {
                        if (d.AttachmentWriter != null)
                        {
                            d.AttachmentWriter.Dispose();
                            d.AttachmentWriter = null;
                        }
                    }
                    catch { }
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public AttachmentData GetAttachmentData(AttachmentIdentifier attachmentIdentifier)
        {
            return GetAttachmentData(attachmentIdentifier, false);
        }

        /// <summary>
        /// Returns the entry for the key, creating one with a started stopwatch when asked. A null
        /// key or a null id gives null. Lookups depend on AttachmentIdentifier's equality and hash
        /// code.
        /// </summary>
        private AttachmentData GetAttachmentData(AttachmentIdentifier attachmentIdentifier, bool createIfNotExists)
        {
            try
            {
                lock (this)
                {
                    if (attachmentIdentifier != null && attachmentIdentifier.attachment_id != null)
                    {
                        if (hash.ContainsKey(attachmentIdentifier))
                        {
                            return hash[attachmentIdentifier];
                        }
                        else
                        {
                            if (createIfNotExists)
                            {
                                hash[attachmentIdentifier] = new AttachmentData();
                                hash[attachmentIdentifier].lastSeenData.Reset();
                                hash[attachmentIdentifier].lastSeenData.Start();

                                return hash[attachmentIdentifier];
                            }
                        }
                    }
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Ids are collected under the lock and acted on after it is released, because
        /// EndAttachment locks again and the dictionary cannot change while it is being enumerated.
        /// Example: an enabled transfer is ended on the first tick after 5 idle seconds, so 5 to 15
        /// seconds after its last packet. It is removed on the first tick after that packet is 60
        /// seconds old.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                List<AttachmentIdentifier> toRemove = new List<AttachmentIdentifier>();
                List<AttachmentIdentifier> toEnd = new List<AttachmentIdentifier>();
                lock (this)
                {
                    foreach (AttachmentIdentifier aid in hash.Keys)
                    {
                        AttachmentData data = hash[aid];
                        TimeSpan ts = data.lastSeenData.Elapsed;
                        if (data.enabled && ts.TotalSeconds >= 5)
                        {
                            toEnd.Add(aid);     //5 seconds without the timer reset = Attachment complete, Close file and set enabled to false.
                        }
                        else if (!data.enabled && ts.TotalSeconds >= 60)
                        {
                            toRemove.Add(aid);   //Completely Remove 
                        }
                        else if (ts.Seconds < 0)
                        {
                            toRemove.Add(aid);     //bad data
                        }
                    }
                }
                foreach (AttachmentIdentifier aid in toEnd)
                {
                    this.EndAttachment(aid);
                }
                foreach (AttachmentIdentifier aid in toRemove)
                {
                    lock (this)
                    {
                        // A transfer that BeginAttachment restarted since the scan above is kept.
                        if (hash.ContainsKey(aid) && hash[aid].enabled)
                        {
                            continue;
                        }
                        this.EndAttachment(aid);
                        this.hash.Remove(aid);
                    }
                }
            }
            catch (Exception ex)
            {
                FileLog.Error("AttachmentManager.CheckAttachemnt \n" + ex.ToString());
            }
        }
    }
}
