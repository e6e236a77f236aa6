/*
 * Form logic for a USB HID acquisition device. It keeps the app to one instance, tracks the
 * device's plug state in the colour of Button_HS_DAQ, and talks to it through one-byte codes. Each
 * code is written to BufferOut[1] with hidWriteEx, then the handler busy-waits with DoEvents until
 * OnRead → PassBuffer → PortDataReceived decodes the reply into the shared field line and sets
 * DataReceived. The fields line, DataReceived, read_bt and BufferOut are shared by every handler,
 * so a handler must clear DataReceived before it sends and may read line only after the flag turns
 * true. A text-file loader fills the dt_ tables with time/value rows for the three channels.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.PowerPacks;
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace QUASALOR
{
    public partial class GARVEVEL_APP : System.Windows.Forms.Form
    {
        /// <summary>
        /// Wrapper around _Chart_CHB_FFT. The setter is marked Synchronized, so assigning it takes
        /// a lock on this form instance. The other control properties below follow the same
        /// pattern.
        /// </summary>
        internal virtual Chart Chart_CHB_FFT
        {
            [DebuggerNonUserCode]
            get { return _Chart_CHB_FFT; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set { _Chart_CHB_FFT = value; }
        }

        internal virtual TabPage TabPage6
        {
            [DebuggerNonUserCode]
            get { return _TabPage6; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set { _TabPage6 = value; }
        }

        internal virtual Chart Chart_CHC_FFT
        {
            [DebuggerNonUserCode]
            get { return _Chart_CHC_FFT; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set { _Chart_CHC_FFT = value; }
        }

        internal virtual CheckBox CheckBox_CHA_LOG
        {
            [DebuggerNonUserCode]
            get { return _CheckBox_CHA_LOG; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set { _CheckBox_CHA_LOG = value; }
        }

        internal virtual CheckBox CheckBox_CHB_LOG
        {
            [DebuggerNonUserCode]
            get { return _CheckBox_CHB_LOG; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set { _CheckBox_CHB_LOG = value; }
        }

        internal virtual CheckBox CheckBox_CHC_LOG
        {
            [DebuggerNonUserCode]
            get { return _CheckBox_CHC_LOG; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            set { _CheckBox_CHC_LOG = value; }
        }

#region Methods code

        /// <summary>
        /// Runs once when the form loads. It has to create the table columns before
        /// RadioButton_OPEN_CheckedChanged adds rows, because every row there is a pair of time and
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void GARVEVEL_APP_Load(object sender, System.EventArgs e)
        {
            // The named mutex is system-wide and not owned at creation. WaitOne(0) then tries to
            // take it without waiting, so a second copy of the program sees false at once.
            objMutex = new Mutex(false, "MyApplicationName");
            if (!(objMutex.WaitOne(0, false)))
            {
                // The mutex is released and cleared before EndApp so this instance does not hold a
                // handle it never acquired.
                objMutex.Close();
                objMutex = null;
                MessageBox.Show("Another instance is already running!");
                Microsoft.VisualBasic.CompilerServices.ProjectData.EndApp();
            }
            // Culture is fixed on the UI thread, so number parsing and Conversions.ToString
            // formatting behave the same whatever the OS regional setting.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            System.Windows.Forms.Form form = this;
            HIDDLLInterface.ConnectToHID(ref form);
            // read_bt false keeps PortDataReceived from echoing replies into TextBox_INPUT.
            // DataReceived starts true so no wait loop is pending.
            read_bt = false;
            DataReceived = true;
            RadioButton_REAL_TIME.Checked = false;
            RadioButton_OPEN.Checked = false;
            RadioButton_DOWNLOAD_MEMORY.Checked = false;
            RadioButton_SAVE.Checked = false;
            // RadioButton1 acts as the idle mode. Every mode handler checks it again to drop back
            // out of its own mode.
            RadioButton1.Checked = true;
            TreeView1.ExpandAll();
            // Each dt_ table gets two columns. CH0 receives the time value and CH1 the channel
            // sample.
            dt_cha.Columns.Add("CH0");
            dt_cha.Columns.Add("CH1");
            dt_chb.Columns.Add("CH0");
            dt_chb.Columns.Add("CH1");
            dt_chc.Columns.Add("CH0");
            dt_chc.Columns.Add("CH1");
            dt_cha_temp.Columns.Add("CH0");
            dt_cha_temp.Columns.Add("CH1");
            dt_chb_temp.Columns.Add("CH0");
            dt_chb_temp.Columns.Add("CH1");
            dt_chc_temp.Columns.Add("CH0");
            dt_chc_temp.Columns.Add("CH1");
            dt_cha_fft.Columns.Add("CH0");
            dt_cha_fft.Columns.Add("CH1");
            dt_chb_fft.Columns.Add("CH0");
            dt_chb_fft.Columns.Add("CH1");
            dt_chc_fft.Columns.Add("CH0");
            dt_chc_fft.Columns.Add("CH1");
        }

        /// <summary>
        /// This is the counterpart of GARVEVEL_APP_Load: it closes the HID connection and releases
        /// the single-instance mutex.
        /// </summary>
        private void GARVEVEL_APP_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            HIDDLLInterface.DisconnectFromHID();
            // objMutex is non-null here only because GARVEVEL_APP_Load exits the application whenever
            // it could not take the mutex.
            objMutex.Close();
            objMutex = null;
        }

        public void OnPlugged(int pHandle1)
        {
            // Index 0 of BufferIn is the slot PassBuffer skips; the payload it copies starts at
            // index 1.
            BufferIn[0] = 0;
            // Green on Button_HS_DAQ is the only connection flag. Every command handler tests this
            // colour before writing to the device.
            if (HIDDLLInterface.hidGetVendorID(pHandle1) == VendorID1 & HIDDLLInterface.hidGetProductID(pHandle1) == ProductID1)
            {
                Button_HS_DAQ.BackColor = System.Drawing.Color.Green;
                Button_HS_DAQ.Text = "HS DAQ USB CONNECTED";

            }
        }

        public void OnUnplugged(int pHandle1)
        {
            if (HIDDLLInterface.hidGetVendorID(pHandle1) == VendorID1 & HIDDLLInterface.hidGetProductID(pHandle1) == ProductID1)
            {
                // Read notification is turned off for the device's handle, so no further OnRead
                // calls are requested after unplugging.
                HIDDLLInterface.hidSetReadNotify(HIDDLLInterface.hidGetHandle(VendorID1, ProductID1), false);
                Button_HS_DAQ.BackColor = System.Drawing.Color.Brown;
                Button_HS_DAQ.Text = "HS DAQ USB NOT CONNECTED";
            }
        }

        public void OnChanged()
        {
            // The handle is stored in the pHandle1 field and read notification is enabled. This is
            // what lets OnRead deliver replies to the waiting loops.
            pHandle1 = HIDDLLInterface.hidGetHandle(VendorID1, ProductID1);
            HIDDLLInterface.hidSetReadNotify(HIDDLLInterface.hidGetHandle(VendorID1, ProductID1), true);
        }
        /// <summary>
        /// PortDataReceived runs even when hidRead fails. In that case line is rebuilt from the
        /// previous TempBuffer and DataReceived still becomes true, which releases any wait loop.
        /// </summary>
        public void OnRead(int pHandle1)
        {
            if (HIDDLLInterface.hidRead(pHandle1, ref BufferIn[0]))
            {
                this.PassBuffer();
            }
            this.PortDataReceived();
        }

        public void PassBuffer()
        {
            // TempBuffer has BufferIn's length, and bytes 1..UBound are shifted down by one. For a
            // 65-byte BufferIn, 64 bytes are copied to TempBuffer[0..63] and TempBuffer[64] stays
            // 0. Note that the loop counter i is a field, not a local.
            TempBuffer = new byte[Microsoft.VisualBasic.Information.UBound(BufferIn, 1) + 1];
            for (i = 1; i <= Microsoft.VisualBasic.Information.UBound(BufferIn, 1); ++i)
            {
                TempBuffer[i - 1] = BufferIn[i];
            }
        }
        /// <summary>
        /// Both branches decode the whole TempBuffer as ASCII, so zero bytes become NUL characters
        /// in line. Only the read_bt branch also echoes the text into TextBox_INPUT. Setting
        /// DataReceived is the signal every wait loop polls for.
        /// </summary>
        public void PortDataReceived()
        {
            if (read_bt)
            {
                line = Encoding.ASCII.GetString(TempBuffer);
                TextBox_INPUT.AppendText(line);
                DataReceived = true;
            }
            else
            {
                line = Encoding.ASCII.GetString(TempBuffer);
                DataReceived = true;
            }
        }
        /// <summary>
        /// Lists the device's entries under the first TreeView node. Code 10 fetches the first
        /// entry and code 11 fetches each following one. A reply starting with "#" ends the list.
        /// </summary>
        private void RadioButton_DOWNLOAD_MEMORY_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            if (RadioButton_DOWNLOAD_MEMORY.Checked)
            {
                // The colour test stands in for a connection check. If it is not green, the
                // handler only shows a message and goes back to RadioButton1.
                if ((Button_HS_DAQ.BackColor == System.Drawing.Color.Green))
                {
                    read_bt = false;
                    DataReceived = false;
                    // TreeView1.Nodes[0] must exist as the root. Only its children are cleared and
                    // refilled.
                    TreeView1.Nodes[0].Nodes.Clear();
                    TreeView1.ExpandAll();
                    BufferOut[0] = 0;
                    BufferOut[1] = 10;
                    HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                    // This loop spins, pumping window messages so OnRead can run, until a reply
                    // sets DataReceived. There is no timeout.
                    while (!DataReceived)
                        System.Windows.Forms.Application.DoEvents();
                    // A "#" as the very first reply means the list is empty. The MsgBox has only
                    // an OK button, so the return after unchecking is always taken.
                    if (Operators.CompareString(Strings.Left(line, 1), "#", false) == 0)
                    {
                        DataReceived = false;
                        System.Threading.Thread.Sleep(5);
                        read_bt = false;
                        if ((Interaction.MsgBox("NO FILES FOUND", MsgBoxStyle.Exclamation, "SD CARD") == MsgBoxResult.Ok))
                        {
                            RadioButton_DOWNLOAD_MEMORY.Checked = false;
                            return;
                        }
                    }
                    else
                    {
                        // The entry name is trimmed and every space is removed before it becomes a
                        // tree node. For example, " LOG 1.TXT" becomes "LOG1.TXT".
                        line = Strings.Trim(line);
                        line = Strings.Replace(line, " ", "", 1, -1, Constants.vbBinaryCompare);
                        TreeView1.Nodes[0].Nodes.Add(line);
                    }
                    DataReceived = false;
                    System.Threading.Thread.Sleep(5);
                    // line still holds the first entry here, so the loop starts unless that entry
                    // began with "#". Each pass sends code 11, waits, and adds the reply until one
                    // starts with "#".
                    while (Operators.CompareString((Strings.Left(line, 1)), "#", false) != 0)
                    {
                        BufferOut[0] = 0;
                        BufferOut[1] = 11;
                        HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                        while (!DataReceived)
                            System.Windows.Forms.Application.DoEvents();
                        if (Operators.CompareString(Strings.Left(line, 1), "#", false) == 0)
                        {
                            TreeView1.ExpandAll();
                            DataReceived = false;
                            System.Threading.Thread.Sleep(5);
                            read_bt = false;
                            return;
                        }
                        line = Strings.Trim(line);
                        line = Strings.Replace(line, " ", "", 1, -1, Constants.vbBinaryCompare);
                        TreeView1.Nodes[0].Nodes.Add(line);
                        DataReceived = false;
                        System.Threading.Thread.Sleep(5);
                    }
                    read_bt = false;
                }
                else
                {
                    if ((Interaction.MsgBox("USB NOT CONNECTED", MsgBoxStyle.Exclamation, "MESSAGE") == MsgBoxResult.Ok))
                        RadioButton1.Checked = true;
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Reads one entry from the device into TextBox_INPUT. The handler sends code 12 and then
        /// the selected node's index, then code 13 to check the entry. After that it repeats code
        /// 14 until a reply starting with "$" arrives, and finally sends code 1.
        /// </summary>
        private void TreeView1_DoubleClick(System.Object sender, System.EventArgs e)
        {

            if ((Button_HS_DAQ.BackColor == System.Drawing.Color.Green))
            {
                // The node index is cast to a byte, so indexes above 255 wrap (256 becomes 0). A
                // double-click with no selected node throws here.
                mask = (byte)(TreeView1.SelectedNode.Index);
                BufferOut[0] = 0;
                BufferOut[1] = 12;
                HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                // The 10 ms pauses separate the two writes, so the device receives code 12 and the
                // index as two reports.
                System.Threading.Thread.Sleep(10);
                BufferOut[0] = 0;
                BufferOut[1] = mask;
                HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                System.Threading.Thread.Sleep(10);

                read_bt = false;
                DataReceived = false;
                BufferOut[0] = 0;
                BufferOut[1] = 13;
                HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                while (!DataReceived)
                    System.Windows.Forms.Application.DoEvents();
                line = Strings.Trim(line);
                // A reply starting with "@" makes the handler stop after the message. The "@"
                // check runs on the trimmed text.
                if (Operators.CompareString(Strings.Left(Strings.Trim(line), 1), "@", false) == 0)
                {
                    read_bt = false;
                    if ((Interaction.MsgBox("CAN'T OPEN THE FILE", MsgBoxStyle.Exclamation, "SD CARD") == MsgBoxResult.Ok))
                    {
                        return;
                    }
                }
                // Choosing Cancel returns without sending code 1.
                if ((Interaction.MsgBox("CLEAR INPUT TEXT BOX?", Microsoft.VisualBasic.MsgBoxStyle.OkCancel | Microsoft.VisualBasic.MsgBoxStyle.Critical | Microsoft.VisualBasic.MsgBoxStyle.Question, "MESSAGE") == Microsoft.VisualBasic.MsgBoxResult.Ok))
                    TextBox_INPUT.Clear();
                else
                {
                    return;
                }
                BufferOut[0] = 0;
                BufferOut[1] = 14;
                HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                System.Threading.Thread.Sleep(10);
                read_bt = false;
                DataReceived = false;
                // Clearing line makes the loop condition true on entry, because Left("", 1) is ""
                // and not "$".
                line = "";
                while (Operators.CompareString(Strings.Left(Strings.Trim(line), 1), "$", false) != 0)
                {

                    BufferOut[0] = 0;
                    BufferOut[1] = 14;
                    HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                    while (!DataReceived)
                        System.Windows.Forms.Application.DoEvents();
                    // The terminating "$" reply is not appended. Code 1 is sent, the flags are
                    // reset, and the handler returns from inside the loop.
                    if (Operators.CompareString(Strings.Left(Strings.Trim(line), 1), "$", false) == 0)
                    {
                        System.Threading.Thread.Sleep(10);
                        BufferOut[0] = 0;
                        BufferOut[1] = 1;
                        HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                        System.Threading.Thread.Sleep(10);
                        DataReceived = false;
                        System.Threading.Thread.Sleep(5);
                        read_bt = false;
                        return;
                    }
                    // Each reply is appended as received. DataReceived is cleared only after the
                    // append, so the next code 14 waits for a fresh reply.
                    TextBox_INPUT.AppendText(line);
                    DataReceived = false;
                }
                System.Threading.Thread.Sleep(10);
                BufferOut[0] = 0;
                BufferOut[1] = 1;
                HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                System.Threading.Thread.Sleep(10);
            }
            else
            {
                if ((Interaction.MsgBox("USB NOT CONNECTED", MsgBoxStyle.Exclamation, "MESSAGE") == MsgBoxResult.Ok))
                    RadioButton1.Checked = true;
            }
        }

        /// <summary>
        /// Streams replies into TextBox_INPUT while RadioButton_REAL_TIME stays checked. Code 15 is
        /// sent once, then code 16 is sent for each reply.
        /// </summary>
        private void RadioButton_REAL_TIME_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            if (RadioButton_REAL_TIME.Checked)
            {
                if ((Button_HS_DAQ.BackColor == System.Drawing.Color.Green))
                {
                    if ((Interaction.MsgBox("CLEAR INPUT TEXT BOX?", Microsoft.VisualBasic.MsgBoxStyle.OkCancel | Microsoft.VisualBasic.MsgBoxStyle.Critical | Microsoft.VisualBasic.MsgBoxStyle.Question, "MESSAGE") == Microsoft.VisualBasic.MsgBoxResult.Ok))
                    {
                        TextBox_INPUT.Clear();
                    }
                    else
                    {
                        return;
                    }
                    // read_bt stays false because this loop appends line itself. Echoing in
                    // PortDataReceived as well would add every reply twice.
                    read_bt = false;
                    DataReceived = false;
                    BufferOut[0] = 0;
                    BufferOut[1] = 15;
                    HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                    System.Threading.Thread.Sleep(10);
                    // The loop condition is re-read after each reply. It only turns false when the
                    // user picks another radio button, and that click is handled inside the
                    // DoEvents calls of this same loop.
                    while (RadioButton_REAL_TIME.Checked)
                    {

                        // DataReceived is reset before each code 16, so the wait below always
                        // waits for the reply to this code.
                        DataReceived = false;
                        BufferOut[0] = 0;
                        BufferOut[1] = 16;
                        HIDDLLInterface.hidWriteEx(VendorID1, ProductID1, ref BufferOut[0]);
                        while (!DataReceived)
                            System.Windows.Forms.Application.DoEvents();
                        TextBox_INPUT.AppendText(line);
                        System.Threading.Thread.Sleep(5);
                    }
                }
                else
                {
                    if ((Interaction.MsgBox("USB NOT CONNECTED", MsgBoxStyle.Exclamation, "MESSAGE") == MsgBoxResult.Ok))
                        RadioButton1.Checked = true;
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Writes TextBox_INPUT's text to a user-chosen .txt file. Each path that does not throw
        /// ends by checking RadioButton1 again. Any exception is shown as a message box instead of
        /// propagating.
        /// </summary>
        private void RadioButton_SAVE_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (RadioButton_SAVE.Checked)
                {
                    if ((Interaction.MsgBox("SAVE DATA TO FILE", Microsoft.VisualBasic.MsgBoxStyle.OkCancel | Microsoft.VisualBasic.MsgBoxStyle.Critical | Microsoft.VisualBasic.MsgBoxStyle.Question, "MESSAGE") == Microsoft.VisualBasic.MsgBoxResult.Cancel))
                    {
                        RadioButton1.Checked = true;
                        return;
                    }
                    // The text is captured before the dialog opens, so the saved content is what
                    // the box held at confirmation.
                    SaveString = TextBox_INPUT.Text;
                    saveFileDialog1.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
                    saveFileDialog1.Filter = "TXT Files (*.txt*)|*.txt";
                    // The append argument is false, so an existing file is overwritten, not
                    // extended.
                    if ((saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK))
                        My.MyProject.Computer.FileSystem.WriteAllText(saveFileDialog1.FileName, SaveString, false);
                    else
                    {
                        RadioButton1.Checked = true;
                        return;
                    }
                    if ((Interaction.MsgBox("FILE SAVED", MsgBoxStyle.Exclamation, "MESSAGE") == MsgBoxResult.Ok))
                    {
                        RadioButton1.Checked = true;
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, null);
                ProjectData.ClearProjectError();
            }
        }



        /// <summary>
        /// Copies the screen rectangle at the form's position and size, so anything lying over the
        /// form is captured too. The image is saved as a JPEG in the current directory and that
        /// folder is opened in Explorer.
        /// </summary>
        private void Button_Image_Click(System.Object sender, System.EventArgs e)
        {
            Bitmap bmp = new Bitmap(this.Width, this.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bmp);
            g.CopyFromScreen(this.Location.X, this.Location.Y, 0, 0, this.Size, CopyPixelOperation.SourceCopy);
            // Each date and time part is written with no zero padding, so minute 5 appears as "_5"
            // rather than "_05". DateAndTime.Now is read separately for each part.
            bmp.Save(System.IO.Directory.GetCurrentDirectory() + "\\HS_DAQ_" + Conversions.ToString(DateAndTime.Now.Year) + "_" + Conversions.ToString(DateAndTime.Now.Month) + "_" + Conversions.ToString(DateAndTime.Now.Day) + "_" + Conversions.ToString(DateAndTime.Now.Hour) + "_" + Conversions.ToString(DateAndTime.Now.Minute) + "_" + Conversions.ToString(DateAndTime.Now.Second) + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            Process.Start("explorer.exe", System.IO.Directory.GetCurrentDirectory());
        }
        /// <summary>
        /// Resets the form after the user confirms. TextBox_CH?_A returns to "1", the _FILTER and
        /// _B boxes to "0", and the axis limits are emptied. The text box, the tree entries and all
        /// six chart series are cleared too. The dt_ tables are left untouched.
        /// </summary>
        private void Button_CLEAR_Click(System.Object sender, System.EventArgs e)
        {
            if ((Interaction.MsgBox("CLEAR ALL DATA", Microsoft.VisualBasic.MsgBoxStyle.OkCancel |
                    Microsoft.VisualBasic.MsgBoxStyle.Critical | Microsoft.VisualBasic.MsgBoxStyle.Question, "MESSAGE") ==
                    Microsoft.VisualBasic.MsgBoxResult.Cancel))
            {
                return;
            }
            RadioButton1.Checked = true;
            TreeView1.Nodes[0].Nodes.Clear();
            TextBox_CHA_A.Text = "1";
            TextBox_CHB_A.Text = "1";
            TextBox_CHC_A.Text = "1";
            TextBox_CHA_FILTER.Text = "0";
            TextBox_CHB_FILTER.Text = "0";
            TextBox_CHC_FILTER.Text = "0";
            TextBox_CHA_B.Text = "0";
            TextBox_CHB_B.Text = "0";
            TextBox_CHC_B.Text = "0";
            TextBox_Xmin.Text = "";
            TextBox_Xmax.Text = "";
            TextBox_Ymin.Text = "";
            TextBox_Ymax.Text = "";
            TextBox_INPUT.Clear();
            Chart_CHA.Series["CHA"].Points.Clear();
            Chart_CHB.Series["CHB"].Points.Clear();
            Chart_CHC.Series["CHC"].Points.Clear();
            Chart_CHA_FFT.Series["CHA"].Points.Clear();
            Chart_CHB_FFT.Series["CHB"].Points.Clear();
            Chart_CHC_FFT.Series["CHC"].Points.Clear();
            return;
        }


        /// <summary>
        /// Loads a text file into TextBox_INPUT and the dt_ tables. Lines starting with "'" and
        /// empty lines are skipped. The first other line is read as the sample rate, and each later
        /// line is split into three channel values with a running time.
        /// </summary>
        private void RadioButton_OPEN_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RadioButton_OPEN.Checked)
            {
                if (Interaction.MsgBox("ALL DATA IN THE TEXT BOX WILL BE CLEARED", (Microsoft.VisualBasic.MsgBoxStyle.OkCancel |
                    Microsoft.VisualBasic.MsgBoxStyle.Critical | Microsoft.VisualBasic.MsgBoxStyle.Question), "MESSAGE") == Microsoft.VisualBasic.MsgBoxResult.Cancel)
                {
                    RadioButton1.Checked = true;
                    return;
                }
                // The time-domain charts and tables are cleared, but the FFT charts are not.
                TextBox_INPUT.Clear();
                Chart_CHA.Series["CHA"].Points.Clear();
                Chart_CHB.Series["CHB"].Points.Clear();
                Chart_CHC.Series["CHC"].Points.Clear();
                dt_cha.Clear();
                dt_chb.Clear();
                dt_chc.Clear();
                OpenFileDialog1.Title = "Please Select a File";
                OpenFileDialog1.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
                OpenFileDialog1.Filter = "TXT Files (*.txt*)|*.txt";
                try
                {
                    if (OpenFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        sps_recorded = 0;
                        time = 0.0d;
                        // The file is read once in full just to count lines. That count drives
                        // both the loop bound and the progress label.
                        lineCount = System.IO.File.ReadAllLines(OpenFileDialog1.FileName).Length;
                        Label_Progress.Text = "0 %";
                        Label_Progress.Visible = true;
                        lineCounter = 0;
                        OpenString = "";
                        var myReader = new System.IO.StreamReader(OpenFileDialog1.FileName);
                        // The builder is pre-sized at about 17.6 characters per line. For example,
                        // 1000 lines give 16 × 1000 × 1.1 = 17600.
                        System.Text.StringBuilder sb = new System.Text.StringBuilder((int)Math.Round(16 * lineCount * 1.1));
                        // Seeding line with "'" makes the first pass take the comment branch,
                        // which only reads the file's first line. The loop then runs lineCount + 1
                        // times, and every file line is handled exactly once.
                        line = "'";

                        while (lineCount >= lineCounter)
                        {

                            if (Operators.CompareString(line, "", false) != 0)
                            {
                                System.Windows.Forms.Application.DoEvents();
                                if (Operators.CompareString(Strings.Left(line, 1), "'", false) != 0)
                                {
                                    if ((sps_recorded == 0))
                                    {
                                        // store SPS value
                                        sps = int.Parse(line);
                                        sps_recorded = 1;
                                        time_stamp = 1.0d / sps;
                                        sb.Append(line + "\r" + "\n");
                                        line = myReader.ReadLine();
                                    }
                                    else
                                    {
                                        sb.Append(line + "\r" + "\n");
                                        // Each data line needs at least three fields after the
                                        // split. With fewer, CH[2] throws and the load stops in
                                        // the catch. Time starts at 0 and advances by time_stamp
                                        // per data row only.
                                        CH = line.Split(StringSeparators, StringSplitOptions.None);
                                        dt_cha.Rows.Add(new object[] { time, CH[0] });
                                        dt_chb.Rows.Add(new object[] { time, CH[1] });
                                        dt_chc.Rows.Add(new object[] { time, CH[2] });
                                        line = myReader.ReadLine();
                                        time = time + time_stamp;
                                    }
                                }
                                else
                                {
                                    line = myReader.ReadLine();
                                }
                                if (lineCounter % Math.Round(lineCount / 100.00d, 0) == 0)
                                {
                                    Label_Progress.Text = Conversions.ToString(lineCounter / Math.Round(lineCount / 100.00d, 0)) + " %";
                                }
                                lineCounter = lineCounter + 1;
                            }
                            else
                            {
                                line = myReader.ReadLine();
                                lineCounter = lineCounter + 1;
                            }
                        }
                        myReader.Close();
                        Label_Progress.Visible = false;
                        OpenString = sb.ToString();
                        // The accumulated text is added in one call at the end, not line by line.
                        TextBox_INPUT.AppendText(OpenString);
                    }
                }
                catch(Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Interaction.MsgBox("CAN NOT OPEN THE FILE." + Constants.vbCrLf + Constants.vbCrLf + Constants.vbCrLf + ex.Message, MsgBoxStyle.OkOnly, "ERROR");
                    ProjectData.ClearProjectError();
                }
                // RadioButton1 is checked again whether the load succeeded, failed or was
                // cancelled in the dialog.
                RadioButton1.Checked = true;
            }
            
        }
#endregion Methods code
    }
}
