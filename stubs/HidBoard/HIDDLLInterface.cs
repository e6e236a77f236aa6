// Stand-in for the USB HID layer (HIDDLLInterface) and the HS DAQ board behind it, which cannot be had
// here: a simulated board. Its SD card is the folder named by HS_DAQ_SD_CARD (files listed in ordinal
// order); the live readings of REAL TIME are the lines of the file named by HS_DAQ_LIVE_DATA, in turn.
// Without the folder the board is unplugged. Commands (byte 1 of each report): 10/11 first/next file
// name or "#"; 12 takes the next report's byte 1 as the file index; 13 opens it ("OK") or replies "@";
// 14 next 64-byte slice or "$"; 1 closes; 15 starts real time; 16 one reading. Replies wait in a queue;
// while one waits, each write posts one OnRead to the form's UI thread, as the device layer would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace QUASALOR
{
    public static class HIDDLLInterface
    {
        const int VendorID = 0x1781;
        const int ProductID = 0x07E8;
        const int Handle = 1;

        static Form hostForm;
        static bool plugged;
        static bool readNotify;
        static bool notifyPosted;
        static bool selectNext;
        static int listed;
        static int selected;
        static byte[] openFile;
        static int offset;
        static int liveLine;
        static readonly Queue<byte[]> replies = new Queue<byte[]>();

        static string[] Files()
        {
            return Directory.GetFiles(Environment.GetEnvironmentVariable("HS_DAQ_SD_CARD")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public static bool ConnectToHID(ref Form form)
        {
            hostForm = form;
            string card = Environment.GetEnvironmentVariable("HS_DAQ_SD_CARD");
            plugged = !string.IsNullOrEmpty(card) && Directory.Exists(card);
            replies.Clear();
            notifyPosted = false;
            if (plugged)
            {
                Post("OnPlugged", Handle);
                Post("OnChanged");
            }
            return true;
        }

        public static bool DisconnectFromHID()
        {
            hostForm = null;
            return true;
        }

        public static int hidGetVendorID(int handle) { return plugged && handle == Handle ? VendorID : 0; }

        public static int hidGetProductID(int handle) { return plugged && handle == Handle ? ProductID : 0; }

        public static int hidGetHandle(int vendorID, int productID)
        {
            return plugged && vendorID == VendorID && productID == ProductID ? Handle : 0;
        }

        public static void hidSetReadNotify(int handle, bool value)
        {
            if (handle == Handle)
                readNotify = value;
        }

        // report is the first of 65 bytes: the report ID, then the 64-byte reply.
        public static unsafe bool hidRead(int handle, ref byte report)
        {
            notifyPosted = false;
            if (!plugged || handle != Handle || replies.Count == 0)
                return false;
            byte[] reply = replies.Dequeue();
            fixed (byte* p = &report)
            {
                p[0] = 0;
                for (int k = 0; k < 64; k++)
                    p[k + 1] = k < reply.Length ? reply[k] : (byte)0;
            }
            return true;
        }

        public static unsafe bool hidWriteEx(int vendorID, int productID, ref byte report)
        {
            if (hidGetHandle(vendorID, productID) != Handle)
                return false;
            byte command;
            fixed (byte* p = &report)
                command = p[1];
            if (selectNext)
            {
                selected = command;
                selectNext = false;
            }
            else
                Execute(command);
            if (replies.Count > 0 && readNotify && !notifyPosted)
            {
                notifyPosted = true;
                Post("OnRead", Handle);
            }
            return true;
        }

        static void Execute(byte command)
        {
            switch (command)
            {
                case 10:
                case 11:
                    listed = command == 10 ? 0 : listed + 1;
                    string[] files = Files();
                    Reply(listed < files.Length ? files[listed] : "#");
                    break;
                case 12:
                    selectNext = true;
                    break;
                case 13:
                    files = Files();
                    openFile = selected < files.Length ? File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("HS_DAQ_SD_CARD"), files[selected])) : null;
                    offset = 0;
                    Reply(openFile != null ? "OK" : "@");
                    break;
                case 14:
                    if (openFile != null && offset < openFile.Length)
                    {
                        replies.Enqueue(openFile.Skip(offset).Take(64).ToArray());
                        offset += 64;
                    }
                    else
                        Reply("$");
                    break;
                case 1:
                    openFile = null;
                    replies.Clear();
                    break;
                case 15:
                    liveLine = 0;
                    break;
                case 16:
                    string live = Environment.GetEnvironmentVariable("HS_DAQ_LIVE_DATA");
                    string[] lines = File.Exists(live) ? File.ReadAllLines(live) : new string[0];
                    Reply(lines.Length > 0 ? lines[liveLine++ % lines.Length] + "\r\n" : "");
                    break;
            }
        }

        static void Reply(string text)
        {
            replies.Enqueue(Encoding.ASCII.GetBytes(text));
        }

        // The device layer calls the form's handlers by name, on the form's UI thread.
        static void Post(string handler, params object[] args)
        {
            Form form = hostForm;
            form.BeginInvoke((MethodInvoker)delegate { form.GetType().GetMethod(handler).Invoke(form, args); });
        }
    }
}
