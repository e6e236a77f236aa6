/*
 * Declares the state for a Windows Forms window: designer controls (buttons, radio buttons, text
 * boxes, check boxes, labels, rectangle shapes, tab pages and charts), plus working fields for a
 * USB device found by a vendor and product ID pair and for three channels of data named A, B and
 * C. Each channel has its own chart, FFT chart, data tables, min and max values, two coefficients,
 * a smoothing value and a start row. The constructor subscribes the load and close handlers, then
 * builds the controls. Dispose releases the component container before the base form.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.PowerPacks;
using System.Windows.Forms.DataVisualization.Charting;

namespace QUASALOR
{
    public partial class GARVEVEL_APP : Form
    {
        /// <summary>
        /// Container for non-visual designer components such as the timer and tooltip. It stays
        /// null when the designer adds none, so Dispose checks it first.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// AccessedThroughProperty marks each of these underscore fields as the backing store of a
        /// property named in the attribute. Code that goes through the property and code that
        /// writes the field directly are not the same path.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("Button_HS_DAQ")]
        private Button _Button_HS_DAQ;
        /// <summary>
        /// PowerPacks shapes are not ordinary controls. They are drawn inside a ShapeContainer, so
        /// the RectangleShape fields below must belong to this container to appear on the form.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("ShapeContainer1")]
        private ShapeContainer _ShapeContainer1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RectangleShape1")]
        private RectangleShape _RectangleShape1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RectangleShape3")]
        private RectangleShape _RectangleShape3;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RectangleShape4")]
        private RectangleShape _RectangleShape4;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RadioButton_REAL_TIME")]
        private RadioButton _RadioButton_REAL_TIME;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RadioButton_DOWNLOAD_MEMORY")]
        private RadioButton _RadioButton_DOWNLOAD_MEMORY;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RadioButton_OPEN")]
        private RadioButton _RadioButton_OPEN;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RadioButton_SAVE")]
        private RadioButton _RadioButton_SAVE;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label1")]
        private Label _Label1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_INPUT")]
        private TextBox _TextBox_INPUT;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Button_CLEAR")]
        private Button _Button_CLEAR;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RectangleShape9")]
        private RectangleShape _RectangleShape9;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Button_Image")]
        private Button _Button_Image;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RadioButton1")]
        private RadioButton _RadioButton1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Button_PLOT")]
        private Button _Button_PLOT;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_Ymax")]
        private TextBox _TextBox_Ymax;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label21")]
        private Label _Label21;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_Ymin")]
        private TextBox _TextBox_Ymin;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label20")]
        private Label _Label20;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_Xmax")]
        private TextBox _TextBox_Xmax;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label19")]
        private Label _Label19;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_Xmin")]
        private TextBox _TextBox_Xmin;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label14")]
        private Label _Label14;
        /// <summary>
        /// One ToolTip component can serve hover text for many controls on the form.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("ToolTip1")]
        private ToolTip _ToolTip1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RectangleShape2")]
        private RectangleShape _RectangleShape2;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TabPage3")]
        private TabPage _TabPage3;
        /// <summary>
        /// Each channel has two charts: this time chart on its own tab page, and an FFT chart on
        /// the later tab pages.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("Chart_CHC")]
        private Chart _Chart_CHC;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TabPage2")]
        private TabPage _TabPage2;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Chart_CHB")]
        private Chart _Chart_CHB;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TabPage1")]
        private TabPage _TabPage1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Chart_CHA")]
        private Chart _Chart_CHA;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TabControl1")]
        private TabControl _TabControl1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RectangleShape6")]
        private RectangleShape _RectangleShape6;
        [System.Runtime.CompilerServices.AccessedThroughProperty("RectangleShape5")]
        private RectangleShape _RectangleShape5;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label2")]
        private Label _Label2;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_CHA_A")]
        private TextBox _TextBox_CHA_A;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label3")]
        private Label _Label3;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label4")]
        private Label _Label4;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_CHA_B")]
        private TextBox _TextBox_CHA_B;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label5")]
        private Label _Label5;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_CHA_FILTER")]
        private TextBox _TextBox_CHA_FILTER;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_CHB_FILTER")]
        private TextBox _TextBox_CHB_FILTER;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label6")]
        private Label _Label6;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label7")]
        private Label _Label7;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_CHB_B")]
        private TextBox _TextBox_CHB_B;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label8")]
        private Label _Label8;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_CHB_A")]
        private TextBox _TextBox_CHB_A;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label9")]
        private Label _Label9;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_CHC_FILTER")]
        private TextBox _TextBox_CHC_FILTER;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label10")]
        private Label _Label10;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label11")]
        private Label _Label11;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_CHC_B")]
        private TextBox _TextBox_CHC_B;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label12")]
        private Label _Label12;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_CHC_A")]
        private TextBox _TextBox_CHC_A;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label13")]
        private Label _Label13;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TreeView1")]
        private TreeView _TreeView1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label_Progress")]
        private Label _Label_Progress;
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread. A tick handler can update labels and
        /// charts directly, but a long handler blocks the window while it runs.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("Timer1")]
        private System.Windows.Forms.Timer _Timer1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label_GS")]
        private Label _Label_GS;
        [System.Runtime.CompilerServices.AccessedThroughProperty("CheckBox_CHA_FFT")]
        private CheckBox _CheckBox_CHA_FFT;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label15")]
        private Label _Label15;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_SF_CHA")]
        private TextBox _TextBox_SF_CHA;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label16")]
        private Label _Label16;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_SF_CHB")]
        private TextBox _TextBox_SF_CHB;
        [System.Runtime.CompilerServices.AccessedThroughProperty("CheckBox_CHB_FFT")]
        private CheckBox _CheckBox_CHB_FFT;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label17")]
        private Label _Label17;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextBox_SF_CHC")]
        private TextBox _TextBox_SF_CHC;
        [System.Runtime.CompilerServices.AccessedThroughProperty("CheckBox_CHC_FFT")]
        private CheckBox _CheckBox_CHC_FFT;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TabPage4")]
        private TabPage _TabPage4;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Chart_CHA_FFT")]
        private Chart _Chart_CHA_FFT;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TabPage5")]
        private TabPage _TabPage5;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Chart_CHB_FFT")]
        private Chart _Chart_CHB_FFT;
        [System.Runtime.CompilerServices.AccessedThroughProperty("TabPage6")]
        private TabPage _TabPage6;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Chart_CHC_FFT")]
        private Chart _Chart_CHC_FFT;
        [System.Runtime.CompilerServices.AccessedThroughProperty("CheckBox_CHA_LOG")]
        private CheckBox _CheckBox_CHA_LOG;
        [System.Runtime.CompilerServices.AccessedThroughProperty("CheckBox_CHB_LOG")]
        private CheckBox _CheckBox_CHB_LOG;
        [System.Runtime.CompilerServices.AccessedThroughProperty("CheckBox_CHC_LOG")]
        private CheckBox _CheckBox_CHC_LOG;

        //GARVEVEL_BOARD Variables
        const int VendorID1 = 0x1781;//6017//
        /// <summary>
        /// Together with VendorID1, this pair picks out the USB device to open. Both are
        /// compile-time constants, so changing the device means rebuilding.
        /// </summary>
        const int ProductID1 = 0x07E8;//2030//
        /// <summary>
        /// Device handle stored as an int. It is zero until something assigns it.
        /// </summary>
        int pHandle1;

        /// <summary>
        /// Not initialised here, so it is null until assigned. A named System.Threading.Mutex can
        /// be shared between processes.
        /// </summary>
        System.Threading.Mutex objMutex;

        /// <summary>
        /// Both transfer sizes are 64 bytes. The buffers below allocate one more element, so
        /// indices run from 0 to 64.
        /// </summary>
        const int BufferInSize = 64;
        const int BufferOutSize = 64;

        /// <summary>
        /// Allocated once, when the form is constructed, and then reused for every transfer. Its
        /// contents persist between transfers unless they are cleared.
        /// </summary>
        byte[] BufferIn = new byte[BufferInSize + 1];
        byte[] BufferOut = new byte[BufferOutSize + 1];
        /// <summary>
        /// Same length as BufferIn, so a full copy of an input buffer always fits.
        /// </summary>
        byte[] TempBuffer = new byte[BufferInSize + 1];

        /// <summary>
        /// These counters are fields, not locals, so every method shares them. A method that loops
        /// on i must not call another method that also loops on i, or the outer loop's count is
        /// overwritten.
        /// </summary>
        int i;//FOR counter 1
        int j;//FOR counter 2
        double d;//temp useful var

        /// <summary>
        /// Flags and scratch values shared across methods. The bools start false, mask starts at 0
        /// and line starts null.
        /// </summary>
        string line;
        bool read_bt;
        bool DataReceived;
        byte mask;

        /// <summary>
        /// Null until assigned. Its length depends on whatever is stored into it.
        /// </summary>
        byte[] bytes;

        String SaveString;

        String OpenString;

        string[] temp_string_array;

        /// <summary>
        /// Both dialogs are created once and reused. Their FileName and filter settings carry over
        /// from one use to the next.
        /// </summary>
        SaveFileDialog saveFileDialog1 = new SaveFileDialog();

        OpenFileDialog OpenFileDialog1 = new OpenFileDialog();

        /// <summary>
        /// Null until a file is opened for writing. Buffered text is only sure to reach the file
        /// when the writer is flushed or disposed.
        /// </summary>
        StreamWriter sw;

        FileInfo infoReader;

        uint temp_uint;

        /// <summary>
        /// A single semicolon separator, in the string-array form that String.Split accepts for
        /// string separators.
        /// </summary>
        string[] StringSeparators = new string[] { ";" };

        /// <summary>
        /// Four slots, indices 0 to 3, each starting as null.
        /// </summary>
        string[] CH = new string[4];//CH array. It will hold the bytes received from the card repectives to its channel string.

        /// <summary>
        /// The status information is kept as two separate bytes, a high part and a low part, each
        /// in the range 0 to 255.
        /// </summary>
        byte status_byte_high;//Holds the higher part of the status byte received from the board
        byte status_byte_low;//Holds the lower part of the status byte received from the board

        /// <summary>
        /// A new DataTable has no columns. Columns must be defined before any rows are added or
        /// read by name.
        /// </summary>
        DataTable dt_cha = new DataTable();//CHA bytes datatable
        DataTable dt_chb = new DataTable();//CHB bytes datatable
        DataTable dt_chc = new DataTable();//CHC bytes datatable

        /// <summary>
        /// A second set of tables, one per channel, kept apart from dt_cha, dt_chb and dt_chc.
        /// Filling one set does not change the other.
        /// </summary>
        DataTable dt_cha_temp = new DataTable();//CHA bytes datatable
        DataTable dt_chb_temp = new DataTable();//CHB bytes datatable
        DataTable dt_chc_temp = new DataTable();//CHC bytes datatable

        /// <summary>
        /// One table per channel for FFT data. Each is separate from that channel's time-data
        /// tables.
        /// </summary>
        DataTable dt_cha_fft = new DataTable();//FFT CHA bytes datatable
        DataTable dt_chb_fft = new DataTable();//FFT CHB bytes datatable
        DataTable dt_chc_fft = new DataTable();//FFT CHC bytes datatable

        /// <summary>
        /// Per-channel range values. They start at 0.0, so a range check made before they are set
        /// sees both limits as 0.
        /// </summary>
        double cha_min;
        double cha_max;
        double chb_min;
        double chb_max;
        double chc_min;
        double chc_max;

        /// <summary>
        /// Each channel has two coefficient fields, an a and a b, all defaulting to 0.0.
        /// </summary>
        double cha_a;//CHA high frequency
        double chb_a;

        double chc_a;

        double cha_b;//CHA low frequency
        double chb_b;

        double chc_b;

        /// <summary>
        /// Per-channel smoothing values, defaulting to 0.
        /// </summary>
        int smooth_a;
        int smooth_b;
        int smooth_c;

        int n;//Loop counter

        /// <summary>
        /// Per-channel row indices into the channel data. They default to 0, the first row.
        /// </summary>
        int start_smooth_row_a;
        int start_smooth_row_b;
        int start_smooth_row_c;

        /// <summary>
        /// Address pair for a session. Both are 0 until assigned.
        /// </summary>
        int start_address;//Session start saving address'
        int end_address;//Session end saving address'

        /// <summary>
        /// Two counts kept separately: one for lines recovered and one for validation.
        /// </summary>
        int lineCount;//No of lines recovered
        int lineCounter;//Validation counter

        /// <summary>
        /// A byte, so the recorded value can only be 0 to 255. The session value sps is an int and
        /// has no such limit.
        /// </summary>
        byte sps_recorded;//The SPS recorded in the memory when saving DATA
        int sps;//SPS for the current session

        /// <summary>
        /// Two time values kept side by side, both doubles defaulting to 0.0.
        /// </summary>
        double time;
        double time_stamp;

        /// <summary>
        /// A byte holds 0 to 255. Because C# arithmetic is unchecked by default, incrementing past
        /// 255 wraps to 0.
        /// </summary>
        byte tick;

        /// <summary>
        /// Three frequency doubles, all starting at 0.0.
        /// </summary>
        double frequency;
        double frequency_global;
        double frq_stamp;

        public GARVEVEL_APP()
        {
            // Load and FormClosed are subscribed here, but they are only raised later, when the
            // form is shown and closed. By then InitializeComponent has already created the
            // controls.
            base.Load += GARVEVEL_APP_Load;
            base.FormClosed += GARVEVEL_APP_FormClosed;
            // Creates the controls and assigns the fields above. Before this call runs, every
            // control field is null.
            InitializeComponent();
        }

        //Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes base.Dispose run even if disposing the components throws.
            try
            {
                // disposing is true for an explicit Dispose and false when called from a
                // finalizer. Managed components are only released in the first case.
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                // Releases the form's own window and child controls.
                base.Dispose(disposing);
            }
        }


    }
}
