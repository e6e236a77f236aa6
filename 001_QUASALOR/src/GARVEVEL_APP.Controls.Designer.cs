using System.Runtime.CompilerServices;

namespace QUASALOR;

public partial class GARVEVEL_APP : global::System.Windows.Forms.Form
{
    virtual internal global::System.Windows.Forms.Button Button_HS_DAQ { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Button_HS_DAQ; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Button_HS_DAQ = value; } }

    virtual internal global::Microsoft.VisualBasic.PowerPacks.ShapeContainer ShapeContainer1 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _ShapeContainer1; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _ShapeContainer1 = value; } }

    virtual internal global::Microsoft.VisualBasic.PowerPacks.RectangleShape RectangleShape1 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _RectangleShape1; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _RectangleShape1 = value; } }

    virtual internal global::Microsoft.VisualBasic.PowerPacks.RectangleShape RectangleShape3 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _RectangleShape3; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _RectangleShape3 = value; } }

    virtual internal global::Microsoft.VisualBasic.PowerPacks.RectangleShape RectangleShape4 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _RectangleShape4; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _RectangleShape4 = value; } }

    virtual internal global::System.Windows.Forms.RadioButton RadioButton_REAL_TIME
    {
        [global::System.Diagnostics.DebuggerNonUserCode] get { return _RadioButton_REAL_TIME; }
        [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
        {
            global::System.EventHandler handler = RadioButton_REAL_TIME_CheckedChanged;
            if (_RadioButton_REAL_TIME != null)
                _RadioButton_REAL_TIME.CheckedChanged -= handler;
            _RadioButton_REAL_TIME = value;
            if (_RadioButton_REAL_TIME != null)
                _RadioButton_REAL_TIME.CheckedChanged += handler;
        }
    }
    virtual internal global::System.Windows.Forms.RadioButton RadioButton_DOWNLOAD_MEMORY
    {
        [global::System.Diagnostics.DebuggerNonUserCode] get { return _RadioButton_DOWNLOAD_MEMORY; }
        [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
        {
            global::System.EventHandler handler = this.RadioButton_DOWNLOAD_MEMORY_CheckedChanged;
            if (_RadioButton_DOWNLOAD_MEMORY != null)
                _RadioButton_DOWNLOAD_MEMORY.CheckedChanged -= handler;
            _RadioButton_DOWNLOAD_MEMORY = value;
            if (_RadioButton_DOWNLOAD_MEMORY != null)
                _RadioButton_DOWNLOAD_MEMORY.CheckedChanged += handler;
        }
    }
    virtual internal global::System.Windows.Forms.RadioButton RadioButton_OPEN
    {
        [global::System.Diagnostics.DebuggerNonUserCode] get { return _RadioButton_OPEN; }
        [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
        {
            global::System.EventHandler handler = RadioButton_OPEN_CheckedChanged;
            if (_RadioButton_OPEN != null)
                _RadioButton_OPEN.CheckedChanged -= handler;
            _RadioButton_OPEN = value;
            if (_RadioButton_OPEN != null)
                _RadioButton_OPEN.CheckedChanged += handler;
        }
    }
    virtual internal global::System.Windows.Forms.RadioButton RadioButton_SAVE
    {
        [global::System.Diagnostics.DebuggerNonUserCode] get { return _RadioButton_SAVE; }
        [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
        {
            global::System.EventHandler handler = RadioButton_SAVE_CheckedChanged;
            if (_RadioButton_SAVE != null)
                _RadioButton_SAVE.CheckedChanged -= handler;
            _RadioButton_SAVE = value;
            if (_RadioButton_SAVE != null)
                _RadioButton_SAVE.CheckedChanged += handler;
        }
    }
    virtual internal global::System.Windows.Forms.Label Label1 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label1; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label1 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_INPUT { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_INPUT; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_INPUT = value; } }

    virtual internal global::System.Windows.Forms.Button Button_CLEAR
    {
        [global::System.Diagnostics.DebuggerNonUserCode] get { return _Button_CLEAR; }
        [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
        {
            global::System.EventHandler handler = Button_CLEAR_Click;
            if (_Button_CLEAR != null)
                _Button_CLEAR.Click -= handler;
            _Button_CLEAR = value;
            if (_Button_CLEAR != null)
                _Button_CLEAR.Click += handler;
        }
    }
    virtual internal global::Microsoft.VisualBasic.PowerPacks.RectangleShape RectangleShape9 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _RectangleShape9; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _RectangleShape9 = value; } }

    virtual internal global::System.Windows.Forms.Button Button_Image
    {
        [global::System.Diagnostics.DebuggerNonUserCode] get { return _Button_Image; }
        [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
        {
            global::System.EventHandler handler = Button_Image_Click;
            if (_Button_Image != null)
                _Button_Image.Click -= handler;
            _Button_Image = value;
            if (_Button_Image != null)
                _Button_Image.Click += handler;
        }
    }
    virtual internal global::System.Windows.Forms.RadioButton RadioButton1 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _RadioButton1; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _RadioButton1 = value; } }

    virtual internal global::System.Windows.Forms.Button Button_PLOT
    {
        [global::System.Diagnostics.DebuggerNonUserCode] get { return _Button_PLOT; }
        [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
        {
            global::System.EventHandler handler = Button_PLOT_Click;
            if (_Button_PLOT != null)
                _Button_PLOT.Click -= handler;
            _Button_PLOT = value;
            if (_Button_PLOT != null)
                _Button_PLOT.Click += handler;
        }
    }
    virtual internal global::System.Windows.Forms.TextBox TextBox_Ymax { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_Ymax; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_Ymax = value; } }

    virtual internal global::System.Windows.Forms.Label Label21 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label21; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label21 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_Ymin { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_Ymin; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_Ymin = value; } }

    virtual internal global::System.Windows.Forms.Label Label20 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label20; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label20 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_Xmax { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_Xmax; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_Xmax = value; } }

    virtual internal global::System.Windows.Forms.Label Label19 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label19; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label19 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_Xmin { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_Xmin; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_Xmin = value; } }

    virtual internal global::System.Windows.Forms.Label Label14 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label14; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label14 = value; } }

    virtual internal global::System.Windows.Forms.ToolTip ToolTip1 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _ToolTip1; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _ToolTip1 = value; } }

    virtual internal global::Microsoft.VisualBasic.PowerPacks.RectangleShape RectangleShape2 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _RectangleShape2; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _RectangleShape2 = value; } }

    virtual internal global::System.Windows.Forms.TabPage TabPage3 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TabPage3; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TabPage3 = value; } }

    virtual internal global::System.Windows.Forms.DataVisualization.Charting.Chart Chart_CHC { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Chart_CHC; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Chart_CHC = value; } }

    virtual internal global::System.Windows.Forms.TabPage TabPage2 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TabPage2; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TabPage2 = value; } }

    virtual internal global::System.Windows.Forms.DataVisualization.Charting.Chart Chart_CHB { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Chart_CHB; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Chart_CHB = value; } }

    virtual internal global::System.Windows.Forms.TabPage TabPage1 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TabPage1; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TabPage1 = value; } }

    virtual internal global::System.Windows.Forms.DataVisualization.Charting.Chart Chart_CHA { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Chart_CHA; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Chart_CHA = value; } }

    virtual internal global::System.Windows.Forms.TabControl TabControl1 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TabControl1; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TabControl1 = value; } }

    virtual internal global::Microsoft.VisualBasic.PowerPacks.RectangleShape RectangleShape6 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _RectangleShape6; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _RectangleShape6 = value; } }

    virtual internal global::Microsoft.VisualBasic.PowerPacks.RectangleShape RectangleShape5 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _RectangleShape5; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _RectangleShape5 = value; } }

    virtual internal global::System.Windows.Forms.Label Label2 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label2; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label2 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_CHA_A { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_CHA_A; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_CHA_A = value; } }

    virtual internal global::System.Windows.Forms.Label Label3 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label3; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label3 = value; } }

    virtual internal global::System.Windows.Forms.Label Label4 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label4; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label4 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_CHA_B { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_CHA_B; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_CHA_B = value; } }

    virtual internal global::System.Windows.Forms.Label Label5 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label5; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label5 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_CHA_FILTER { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_CHA_FILTER; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_CHA_FILTER = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_CHB_FILTER { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_CHB_FILTER; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_CHB_FILTER = value; } }

    virtual internal global::System.Windows.Forms.Label Label6 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label6; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label6 = value; } }

    virtual internal global::System.Windows.Forms.Label Label7 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label7; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label7 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_CHB_B { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_CHB_B; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_CHB_B = value; } }

    virtual internal global::System.Windows.Forms.Label Label8 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label8; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label8 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_CHB_A { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_CHB_A; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_CHB_A = value; } }

    virtual internal global::System.Windows.Forms.Label Label9 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label9; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label9 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_CHC_FILTER { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_CHC_FILTER; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_CHC_FILTER = value; } }

    virtual internal global::System.Windows.Forms.Label Label10 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label10; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label10 = value; } }

    virtual internal global::System.Windows.Forms.Label Label11 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label11; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label11 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_CHC_B { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_CHC_B; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_CHC_B = value; } }

    virtual internal global::System.Windows.Forms.Label Label12 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label12; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label12 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_CHC_A { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_CHC_A; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_CHC_A = value; } }

    virtual internal global::System.Windows.Forms.Label Label13 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label13; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label13 = value; } }

    virtual internal global::System.Windows.Forms.TreeView TreeView1
    {
        [global::System.Diagnostics.DebuggerNonUserCode] get { return _TreeView1; }
        [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
        {
            global::System.EventHandler handler = TreeView1_DoubleClick;
            if (_TreeView1 != null)
                _TreeView1.DoubleClick -= handler;
            _TreeView1 = value;
            if (_TreeView1 != null)
                _TreeView1.DoubleClick += handler;
        }
    }
    virtual internal global::System.Windows.Forms.Label Label_Progress { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label_Progress; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label_Progress = value; } }

    virtual internal global::System.Windows.Forms.Timer Timer1
    {
        [global::System.Diagnostics.DebuggerNonUserCode] get { return _Timer1; }
        [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set
        {
            global::System.EventHandler handler = Timer1_Tick;
            if (_Timer1 != null)
                _Timer1.Tick -= handler;
            _Timer1 = value;
            if (_Timer1 != null)
                _Timer1.Tick += handler;
        }
    }
    virtual internal global::System.Windows.Forms.Label Label_GS { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label_GS; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label_GS = value; } }

    virtual internal global::System.Windows.Forms.CheckBox CheckBox_CHA_FFT { [global::System.Diagnostics.DebuggerNonUserCode] get { return _CheckBox_CHA_FFT; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _CheckBox_CHA_FFT = value; } }

    virtual internal global::System.Windows.Forms.Label Label15 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label15; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label15 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_SF_CHA { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_SF_CHA; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_SF_CHA = value; } }

    virtual internal global::System.Windows.Forms.Label Label16 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label16; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label16 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_SF_CHB { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_SF_CHB; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_SF_CHB = value; } }

    virtual internal global::System.Windows.Forms.CheckBox CheckBox_CHB_FFT { [global::System.Diagnostics.DebuggerNonUserCode] get { return _CheckBox_CHB_FFT; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _CheckBox_CHB_FFT = value; } }

    virtual internal global::System.Windows.Forms.Label Label17 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Label17; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Label17 = value; } }

    virtual internal global::System.Windows.Forms.TextBox TextBox_SF_CHC { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TextBox_SF_CHC; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TextBox_SF_CHC = value; } }

    virtual internal global::System.Windows.Forms.CheckBox CheckBox_CHC_FFT { [global::System.Diagnostics.DebuggerNonUserCode] get { return _CheckBox_CHC_FFT; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _CheckBox_CHC_FFT = value; } }

    virtual internal global::System.Windows.Forms.TabPage TabPage4 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TabPage4; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TabPage4 = value; } }

    virtual internal global::System.Windows.Forms.DataVisualization.Charting.Chart Chart_CHA_FFT { [global::System.Diagnostics.DebuggerNonUserCode] get { return _Chart_CHA_FFT; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _Chart_CHA_FFT = value; } }

    virtual internal global::System.Windows.Forms.TabPage TabPage5 { [global::System.Diagnostics.DebuggerNonUserCode] get { return _TabPage5; } [global::System.Diagnostics.DebuggerNonUserCode, MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] set { _TabPage5 = value; } }
}
