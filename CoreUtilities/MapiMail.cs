/*
 * Send copies the message into the layout Simple MAPI reads. Each recipient and attachment becomes
 * a descriptor, and ToUnmanagedArray packs the descriptors into one unmanaged block per kind. The
 * message points to those blocks during the MAPISendMail call. The finally block then releases
 * each block and the strings marshalled into it, whether the call returns or throws. Nothing is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace CoreUtilities
{
    /// <summary>
    /// Opens a new mail in the user's default mail program through Simple MAPI (MAPI32.DLL), with
    /// the subject, text, recipients and attached files filled in; the user checks it and sends it.
    /// Used for support mails and for sending the open declaration file.
    /// </summary>
    public static class MapiMail
    {
        /// <summary>
        /// MAPI_LOGON_UI lets MAPI ask the user to log on when no session exists, and MAPI_DIALOG
        /// shows the compose window instead of sending at once; Send passes both, combined.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;
        private const int MAPI_TO = 1;

        /// <summary>
        /// The three classes are marshalled sequentially as ANSI, so their field order and types
        /// must keep matching the Simple MAPI structures.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Shows the mail to the user in the mail program. recipients and attachments may be null.
        /// Returns the MAPI result: 0 when the mail was handed over, 1 when the user cancelled it,
        /// another code when no mail program took it.
        /// </summary>
        public static int Send(string subject, string body, List<string> recipients, List<string> attachments)
        {
            MapiMessage message = new MapiMessage();
            message.subject = subject;
            message.noteText = body;

            // These lists are typed as object because ToUnmanagedArray takes a List<object> and
            // marshals each item by the Type it is given.
            List<object> recipientDescs = new List<object>();
            if (recipients != null)
            {
                foreach (string recipient in recipients)
                {
                    MapiRecipDesc desc = new MapiRecipDesc();
                    desc.recipClass = MAPI_TO;
                    desc.name = recipient;
                    // The SMTP: prefix gives MAPI the address type along with the address.
                    desc.address = "SMTP:" + recipient;
                    recipientDescs.Add(desc);
                }
            }

            List<object> fileDescs = new List<object>();
            if (attachments != null)
            {
                foreach (string attachment in attachments)
                {
                    MapiFileDesc desc = new MapiFileDesc();
                    // A position of -1 attaches the file without placing it at a point in the note
                    // text.
                    desc.position = -1;
                    desc.path = attachment;
                    desc.name = Path.GetFileName(attachment);
                    fileDescs.Add(desc);
                }
            }

            // Each count must match its array; an empty list gives a count of 0 with IntPtr.Zero.
            message.recipCount = recipientDescs.Count;
            message.recips = ToUnmanagedArray(recipientDescs, typeof(MapiRecipDesc));
            message.fileCount = fileDescs.Count;
            message.files = ToUnmanagedArray(fileDescs, typeof(MapiFileDesc));

            try
            {
                // With no session and no parent window, MAPI opens its own session for this one
                // mail.
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                FreeUnmanagedArray(message.recips, recipientDescs.Count, typeof(MapiRecipDesc));
                FreeUnmanagedArray(message.files, fileDescs.Count, typeof(MapiFileDesc));
            }
        }

        /// <summary>
        /// Lays the structs out end to end in one HGlobal block. For example, three descriptors of
        /// size 24 take 72 bytes, written at offsets 0, 24 and 48. StructureToPtr is told not to
        /// free old contents because the memory is new.
        /// </summary>
        private static IntPtr ToUnmanagedArray(List<object> items, Type type)
        {
            if (items.Count == 0)
                return IntPtr.Zero;

            int size = Marshal.SizeOf(type);
            IntPtr array = Marshal.AllocHGlobal(size * items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                Marshal.StructureToPtr(items[i], new IntPtr(array.ToInt64() + i * size), false);
            }
            return array;
        }

        /// <summary>
        /// DestroyStructure releases the strings StructureToPtr allocated inside each element
        /// before the block itself is freed, so count must be the number of items written.
        /// </summary>
        private static void FreeUnmanagedArray(IntPtr array, int count, Type type)
        {
            if (array == IntPtr.Zero)
                return;

            int size = Marshal.SizeOf(type);
            for (int i = 0; i < count; i++)
            {
                Marshal.DestroyStructure(new IntPtr(array.ToInt64() + i * size), type);
            }
            Marshal.FreeHGlobal(array);
        }
    }
}
