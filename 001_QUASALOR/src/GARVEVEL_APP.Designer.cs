namespace QUASALOR
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class GARVEVEL_APP : System.Windows.Forms.Form
    {
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GARVEVEL_APP));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea5 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series5 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea4 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea3 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series4 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea6 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series6 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.TreeNode TreeNode1 = new System.Windows.Forms.TreeNode("SD_CARD");
            ShapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            RectangleShape6 = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
            RectangleShape5 = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
            RectangleShape9 = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
            RectangleShape4 = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
            RectangleShape3 = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
            RectangleShape2 = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
            RectangleShape1 = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
            RadioButton_REAL_TIME = new System.Windows.Forms.RadioButton();
            RadioButton_DOWNLOAD_MEMORY = new System.Windows.Forms.RadioButton();
            RadioButton_OPEN = new System.Windows.Forms.RadioButton();
            RadioButton_SAVE = new System.Windows.Forms.RadioButton();
            Label1 = new System.Windows.Forms.Label();
            Button_HS_DAQ = new System.Windows.Forms.Button();
            TextBox_INPUT = new System.Windows.Forms.TextBox();
            Button_CLEAR = new System.Windows.Forms.Button();
            Button_Image = new System.Windows.Forms.Button();
            RadioButton1 = new System.Windows.Forms.RadioButton();
            Button_PLOT = new System.Windows.Forms.Button();
            TextBox_Ymax = new System.Windows.Forms.TextBox();
            Label21 = new System.Windows.Forms.Label();
            TextBox_Ymin = new System.Windows.Forms.TextBox();
            Label20 = new System.Windows.Forms.Label();
            TextBox_Xmax = new System.Windows.Forms.TextBox();
            Label19 = new System.Windows.Forms.Label();
            TextBox_Xmin = new System.Windows.Forms.TextBox();
            Label14 = new System.Windows.Forms.Label();
            ToolTip1 = new System.Windows.Forms.ToolTip(components);
            TextBox_CHA_A = new System.Windows.Forms.TextBox();
            TextBox_CHA_B = new System.Windows.Forms.TextBox();
            TextBox_CHA_FILTER = new System.Windows.Forms.TextBox();
            TextBox_CHB_FILTER = new System.Windows.Forms.TextBox();
            TextBox_CHB_B = new System.Windows.Forms.TextBox();
            TextBox_CHB_A = new System.Windows.Forms.TextBox();
            TextBox_CHC_FILTER = new System.Windows.Forms.TextBox();
            TextBox_CHC_B = new System.Windows.Forms.TextBox();
            TextBox_CHC_A = new System.Windows.Forms.TextBox();
            TextBox_SF_CHA = new System.Windows.Forms.TextBox();
            TextBox_SF_CHB = new System.Windows.Forms.TextBox();
            TextBox_SF_CHC = new System.Windows.Forms.TextBox();
            TabPage3 = new System.Windows.Forms.TabPage();
            Chart_CHC = new System.Windows.Forms.DataVisualization.Charting.Chart();
            TabPage2 = new System.Windows.Forms.TabPage();
            Chart_CHB = new System.Windows.Forms.DataVisualization.Charting.Chart();
            TabPage1 = new System.Windows.Forms.TabPage();
            Label_GS = new System.Windows.Forms.Label();
            Chart_CHA = new System.Windows.Forms.DataVisualization.Charting.Chart();
            TabControl1 = new System.Windows.Forms.TabControl();
            TabPage4 = new System.Windows.Forms.TabPage();
            Chart_CHA_FFT = new System.Windows.Forms.DataVisualization.Charting.Chart();
            TabPage5 = new System.Windows.Forms.TabPage();
            Chart_CHB_FFT = new System.Windows.Forms.DataVisualization.Charting.Chart();
            TabPage6 = new System.Windows.Forms.TabPage();
            Chart_CHC_FFT = new System.Windows.Forms.DataVisualization.Charting.Chart();
            Label2 = new System.Windows.Forms.Label();
            Label3 = new System.Windows.Forms.Label();
            Label4 = new System.Windows.Forms.Label();
            Label5 = new System.Windows.Forms.Label();
            Label6 = new System.Windows.Forms.Label();
            Label7 = new System.Windows.Forms.Label();
            Label8 = new System.Windows.Forms.Label();
            Label9 = new System.Windows.Forms.Label();
            Label10 = new System.Windows.Forms.Label();
            Label11 = new System.Windows.Forms.Label();
            Label12 = new System.Windows.Forms.Label();
            Label13 = new System.Windows.Forms.Label();
            TreeView1 = new System.Windows.Forms.TreeView();
            Label_Progress = new System.Windows.Forms.Label();
            Timer1 = new System.Windows.Forms.Timer(components);
            CheckBox_CHA_FFT = new System.Windows.Forms.CheckBox();
            Label15 = new System.Windows.Forms.Label();
            Label16 = new System.Windows.Forms.Label();
            CheckBox_CHB_FFT = new System.Windows.Forms.CheckBox();
            Label17 = new System.Windows.Forms.Label();
            CheckBox_CHC_FFT = new System.Windows.Forms.CheckBox();
            CheckBox_CHA_LOG = new System.Windows.Forms.CheckBox();
            CheckBox_CHB_LOG = new System.Windows.Forms.CheckBox();
            CheckBox_CHC_LOG = new System.Windows.Forms.CheckBox();
            TabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Chart_CHC).BeginInit();
            TabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Chart_CHB).BeginInit();
            TabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Chart_CHA).BeginInit();
            TabControl1.SuspendLayout();
            TabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Chart_CHA_FFT).BeginInit();
            TabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Chart_CHB_FFT).BeginInit();
            TabPage6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Chart_CHC_FFT).BeginInit();
            SuspendLayout();
            // 
            // Button_HS_DAQ
            // 
            Button_HS_DAQ.BackColor = System.Drawing.Color.Brown;
            Button_HS_DAQ.Enabled = false;
            Button_HS_DAQ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            Button_HS_DAQ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Button_HS_DAQ.ForeColor = System.Drawing.Color.WhiteSmoke;
            Button_HS_DAQ.Location = new System.Drawing.Point(249, 9);
            Button_HS_DAQ.Name = "Button_HS_DAQ";
            Button_HS_DAQ.Size = new System.Drawing.Size(88, 50);
            Button_HS_DAQ.TabIndex = 18;
            Button_HS_DAQ.Text = "HS DAQ USB NOT CONNECTED";
            Button_HS_DAQ.UseVisualStyleBackColor = false;
            // 
            // ShapeContainer1
            // 
            ShapeContainer1.Location = new System.Drawing.Point(0, 0);
            ShapeContainer1.Margin = new System.Windows.Forms.Padding(0);
            ShapeContainer1.Name = "ShapeContainer1";
            ShapeContainer1.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] { RectangleShape6, RectangleShape5, RectangleShape9, RectangleShape4, RectangleShape3, RectangleShape2, RectangleShape1 });
            ShapeContainer1.Size = new System.Drawing.Size(1353, 725);
            ShapeContainer1.TabIndex = 19;
            ShapeContainer1.TabStop = false;
            // 
            // RectangleShape6
            // 
            RectangleShape6.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            RectangleShape6.Location = new System.Drawing.Point(927, -3);
            RectangleShape6.Name = "RectangleShape6";
            RectangleShape6.Size = new System.Drawing.Size(170, 118);
            // 
            // RectangleShape5
            // 
            RectangleShape5.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            RectangleShape5.Location = new System.Drawing.Point(590, -1);
            RectangleShape5.Name = "RectangleShape5";
            RectangleShape5.Size = new System.Drawing.Size(169, 116);
            // 
            // RectangleShape9
            // 
            RectangleShape9.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            RectangleShape9.Location = new System.Drawing.Point(361, -4);
            RectangleShape9.Name = "RectangleShape9";
            RectangleShape9.Size = new System.Drawing.Size(736, 119);
            // 
            // RectangleShape4
            // 
            RectangleShape4.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            RectangleShape4.Location = new System.Drawing.Point(-1, -5);
            RectangleShape4.Name = "RectangleShape4";
            RectangleShape4.Size = new System.Drawing.Size(228, 731);
            // 
            // RectangleShape3
            // 
            RectangleShape3.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            RectangleShape3.Location = new System.Drawing.Point(1097, -1);
            RectangleShape3.Name = "RectangleShape3";
            RectangleShape3.Size = new System.Drawing.Size(257, 729);
            // 
            // RectangleShape2
            // 
            RectangleShape2.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            RectangleShape2.Location = new System.Drawing.Point(227, 115);
            RectangleShape2.Name = "RectangleShape2";
            RectangleShape2.Size = new System.Drawing.Size(870, 610);
            // 
            // RectangleShape1
            // 
            RectangleShape1.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            RectangleShape1.Location = new System.Drawing.Point(-1, 115);
            RectangleShape1.Name = "RectangleShape1";
            RectangleShape1.Size = new System.Drawing.Size(228, 611);
            // 
            // RadioButton_REAL_TIME
            // 
            RadioButton_REAL_TIME.AutoSize = true;
            RadioButton_REAL_TIME.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            RadioButton_REAL_TIME.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            RadioButton_REAL_TIME.Location = new System.Drawing.Point(9, 44);
            RadioButton_REAL_TIME.Name = "RadioButton_REAL_TIME";
            RadioButton_REAL_TIME.Size = new System.Drawing.Size(91, 17);
            RadioButton_REAL_TIME.TabIndex = 21;
            RadioButton_REAL_TIME.Text = "REAL TIME";
            ToolTip1.SetToolTip(RadioButton_REAL_TIME, resources.GetString("RadioButton_REAL_TIME.ToolTip"));
            RadioButton_REAL_TIME.UseVisualStyleBackColor = true;
            // 
            // RadioButton_DOWNLOAD_MEMORY
            // 
            RadioButton_DOWNLOAD_MEMORY.AutoSize = true;
            RadioButton_DOWNLOAD_MEMORY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            RadioButton_DOWNLOAD_MEMORY.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            RadioButton_DOWNLOAD_MEMORY.Location = new System.Drawing.Point(114, 44);
            RadioButton_DOWNLOAD_MEMORY.Name = "RadioButton_DOWNLOAD_MEMORY";
            RadioButton_DOWNLOAD_MEMORY.Size = new System.Drawing.Size(82, 17);
            RadioButton_DOWNLOAD_MEMORY.TabIndex = 22;
            RadioButton_DOWNLOAD_MEMORY.Text = "FILE LIST";
            ToolTip1.SetToolTip(RadioButton_DOWNLOAD_MEMORY, "Get the file list from SD memory card. \r\nTo read a file, double click the selected file.  Data read \r\nfrom the file is not saved until you use the save option.\r\n\r\n");
            RadioButton_DOWNLOAD_MEMORY.UseVisualStyleBackColor = true;
            // 
            // RadioButton_OPEN
            // 
            RadioButton_OPEN.AutoSize = true;
            RadioButton_OPEN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            RadioButton_OPEN.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            RadioButton_OPEN.Location = new System.Drawing.Point(9, 74);
            RadioButton_OPEN.Name = "RadioButton_OPEN";
            RadioButton_OPEN.Size = new System.Drawing.Size(89, 17);
            RadioButton_OPEN.TabIndex = 24;
            RadioButton_OPEN.Text = "OPEN FILE";
            ToolTip1.SetToolTip(RadioButton_OPEN, "Open a file for data processing.\r\nCharts and FFT can be done only after is opened.");
            RadioButton_OPEN.UseVisualStyleBackColor = true;
            // 
            // RadioButton_SAVE
            // 
            RadioButton_SAVE.AutoSize = true;
            RadioButton_SAVE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            RadioButton_SAVE.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            RadioButton_SAVE.Location = new System.Drawing.Point(114, 74);
            RadioButton_SAVE.Name = "RadioButton_SAVE";
            RadioButton_SAVE.Size = new System.Drawing.Size(87, 17);
            RadioButton_SAVE.TabIndex = 25;
            RadioButton_SAVE.Text = "SAVE FILE";
            ToolTip1.SetToolTip(RadioButton_SAVE, "Save to text file.\r\nData from the text box will be saved into text file.");
            RadioButton_SAVE.UseVisualStyleBackColor = true;
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            Label1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label1.Location = new System.Drawing.Point(52, 9);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(121, 20);
            Label1.TabIndex = 26;
            Label1.Text = "MAIN MENUE";
            // 
            // TextBox_INPUT
            // 
            TextBox_INPUT.BackColor = System.Drawing.Color.Navy;
            TextBox_INPUT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            TextBox_INPUT.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            TextBox_INPUT.Location = new System.Drawing.Point(1099, -1);
            TextBox_INPUT.Multiline = true;
            TextBox_INPUT.Name = "TextBox_INPUT";
            TextBox_INPUT.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            TextBox_INPUT.Size = new System.Drawing.Size(251, 723);
            TextBox_INPUT.TabIndex = 71;
            TextBox_INPUT.WordWrap = false;
            // 
            // Button_CLEAR
            // 
            Button_CLEAR.Location = new System.Drawing.Point(489, 84);
            Button_CLEAR.Name = "Button_CLEAR";
            Button_CLEAR.Size = new System.Drawing.Size(90, 23);
            Button_CLEAR.TabIndex = 72;
            Button_CLEAR.Text = "CLEAR";
            Button_CLEAR.UseVisualStyleBackColor = true;
            // 
            // Button_Image
            // 
            Button_Image.BackColor = System.Drawing.Color.AliceBlue;
            Button_Image.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            Button_Image.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Button_Image.Location = new System.Drawing.Point(249, 75);
            Button_Image.Name = "Button_Image";
            Button_Image.Size = new System.Drawing.Size(88, 23);
            Button_Image.TabIndex = 104;
            Button_Image.Text = "SCREENSHOT";
            ToolTip1.SetToolTip(Button_Image, "Takes a screenshot of the program screen ");
            Button_Image.UseVisualStyleBackColor = false;
            // 
            // RadioButton1
            // 
            RadioButton1.AutoSize = true;
            RadioButton1.Checked = true;
            RadioButton1.Location = new System.Drawing.Point(10, 12);
            RadioButton1.Name = "RadioButton1";
            RadioButton1.Size = new System.Drawing.Size(14, 13);
            RadioButton1.TabIndex = 127;
            RadioButton1.TabStop = true;
            ToolTip1.SetToolTip(RadioButton1, "Does nothing J");
            RadioButton1.UseVisualStyleBackColor = true;
            // 
            // Button_PLOT
            // 
            Button_PLOT.Location = new System.Drawing.Point(374, 84);
            Button_PLOT.Name = "Button_PLOT";
            Button_PLOT.Size = new System.Drawing.Size(89, 23);
            Button_PLOT.TabIndex = 149;
            Button_PLOT.Text = "PLOT";
            ToolTip1.SetToolTip(Button_PLOT, "Plot charts.\r\nTo plot data you first have to open an already saved file.");
            Button_PLOT.UseVisualStyleBackColor = true;
            // 
            // TextBox_Ymax
            // 
            TextBox_Ymax.Location = new System.Drawing.Point(533, 44);
            TextBox_Ymax.Name = "TextBox_Ymax";
            TextBox_Ymax.Size = new System.Drawing.Size(46, 20);
            TextBox_Ymax.TabIndex = 157;
            ToolTip1.SetToolTip(TextBox_Ymax, "Manually set up the upper chart Y-axis");
            // 
            // Label21
            // 
            Label21.AutoSize = true;
            Label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label21.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label21.Location = new System.Drawing.Point(486, 46);
            Label21.Name = "Label21";
            Label21.Size = new System.Drawing.Size(49, 16);
            Label21.TabIndex = 156;
            Label21.Text = "Ymax=";
            // 
            // TextBox_Ymin
            // 
            TextBox_Ymin.Location = new System.Drawing.Point(533, 11);
            TextBox_Ymin.Name = "TextBox_Ymin";
            TextBox_Ymin.Size = new System.Drawing.Size(46, 20);
            TextBox_Ymin.TabIndex = 155;
            ToolTip1.SetToolTip(TextBox_Ymin, "Manually set up the lower chart Y-axis");
            // 
            // Label20
            // 
            Label20.AutoSize = true;
            Label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label20.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label20.Location = new System.Drawing.Point(487, 13);
            Label20.Name = "Label20";
            Label20.Size = new System.Drawing.Size(45, 16);
            Label20.TabIndex = 154;
            Label20.Text = "Ymin=";
            // 
            // TextBox_Xmax
            // 
            TextBox_Xmax.Location = new System.Drawing.Point(417, 44);
            TextBox_Xmax.Name = "TextBox_Xmax";
            TextBox_Xmax.Size = new System.Drawing.Size(46, 20);
            TextBox_Xmax.TabIndex = 153;
            ToolTip1.SetToolTip(TextBox_Xmax, "Manually set up the end of data record position");
            // 
            // Label19
            // 
            Label19.AutoSize = true;
            Label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label19.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label19.Location = new System.Drawing.Point(371, 46);
            Label19.Name = "Label19";
            Label19.Size = new System.Drawing.Size(48, 16);
            Label19.TabIndex = 152;
            Label19.Text = "Xmax=";
            // 
            // TextBox_Xmin
            // 
            TextBox_Xmin.Location = new System.Drawing.Point(417, 11);
            TextBox_Xmin.Name = "TextBox_Xmin";
            TextBox_Xmin.Size = new System.Drawing.Size(46, 20);
            TextBox_Xmin.TabIndex = 150;
            ToolTip1.SetToolTip(TextBox_Xmin, "Manually set up the start of data record position");
            // 
            // Label14
            // 
            Label14.AutoSize = true;
            Label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label14.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label14.Location = new System.Drawing.Point(371, 13);
            Label14.Name = "Label14";
            Label14.Size = new System.Drawing.Size(44, 16);
            Label14.TabIndex = 151;
            Label14.Text = "Xmin=";
            // 
            // TextBox_CHA_A
            // 
            TextBox_CHA_A.Location = new System.Drawing.Point(619, 28);
            TextBox_CHA_A.Name = "TextBox_CHA_A";
            TextBox_CHA_A.Size = new System.Drawing.Size(33, 20);
            TextBox_CHA_A.TabIndex = 160;
            TextBox_CHA_A.Text = "1";
            ToolTip1.SetToolTip(TextBox_CHA_A, "While plotting the chart every ADC reading \r\nwill be multiplied by this value.");
            // 
            // TextBox_CHA_B
            // 
            TextBox_CHA_B.Location = new System.Drawing.Point(619, 56);
            TextBox_CHA_B.Name = "TextBox_CHA_B";
            TextBox_CHA_B.Size = new System.Drawing.Size(33, 20);
            TextBox_CHA_B.TabIndex = 162;
            TextBox_CHA_B.Text = "0";
            ToolTip1.SetToolTip(TextBox_CHA_B, "While plotting the chart to every ADC \r\nreading will be added this value.");
            // 
            // TextBox_CHA_FILTER
            // 
            TextBox_CHA_FILTER.Location = new System.Drawing.Point(619, 84);
            TextBox_CHA_FILTER.Name = "TextBox_CHA_FILTER";
            TextBox_CHA_FILTER.Size = new System.Drawing.Size(34, 20);
            TextBox_CHA_FILTER.TabIndex = 165;
            TextBox_CHA_FILTER.Text = "0";
            ToolTip1.SetToolTip(TextBox_CHA_FILTER, "Savitzky-Golay smoothing filter factor.\r\n0 = no smoothing");
            // 
            // TextBox_CHB_FILTER
            // 
            TextBox_CHB_FILTER.Location = new System.Drawing.Point(787, 84);
            TextBox_CHB_FILTER.Name = "TextBox_CHB_FILTER";
            TextBox_CHB_FILTER.Size = new System.Drawing.Size(33, 20);
            TextBox_CHB_FILTER.TabIndex = 172;
            TextBox_CHB_FILTER.Text = "0";
            ToolTip1.SetToolTip(TextBox_CHB_FILTER, "Savitzky-Golay smoothing filter factor.\r\n0 = no smoothing");
            // 
            // TextBox_CHB_B
            // 
            TextBox_CHB_B.Location = new System.Drawing.Point(787, 56);
            TextBox_CHB_B.Name = "TextBox_CHB_B";
            TextBox_CHB_B.Size = new System.Drawing.Size(33, 20);
            TextBox_CHB_B.TabIndex = 169;
            TextBox_CHB_B.Text = "0";
            ToolTip1.SetToolTip(TextBox_CHB_B, "While plotting the chart to every ADC \r\nreading will be added this value.");
            // 
            // TextBox_CHB_A
            // 
            TextBox_CHB_A.Location = new System.Drawing.Point(787, 28);
            TextBox_CHB_A.Name = "TextBox_CHB_A";
            TextBox_CHB_A.Size = new System.Drawing.Size(33, 20);
            TextBox_CHB_A.TabIndex = 167;
            TextBox_CHB_A.Text = "1";
            ToolTip1.SetToolTip(TextBox_CHB_A, "While plotting the chart every ADC reading \r\nwill be multiplied by this value.");
            // 
            // TextBox_CHC_FILTER
            // 
            TextBox_CHC_FILTER.Location = new System.Drawing.Point(955, 84);
            TextBox_CHC_FILTER.Name = "TextBox_CHC_FILTER";
            TextBox_CHC_FILTER.Size = new System.Drawing.Size(33, 20);
            TextBox_CHC_FILTER.TabIndex = 179;
            TextBox_CHC_FILTER.Text = "0";
            ToolTip1.SetToolTip(TextBox_CHC_FILTER, "Savitzky-Golay smoothing filter factor.\r\n0 = no smoothing");
            // 
            // TextBox_CHC_B
            // 
            TextBox_CHC_B.Location = new System.Drawing.Point(955, 56);
            TextBox_CHC_B.Name = "TextBox_CHC_B";
            TextBox_CHC_B.Size = new System.Drawing.Size(33, 20);
            TextBox_CHC_B.TabIndex = 176;
            TextBox_CHC_B.Text = "0";
            ToolTip1.SetToolTip(TextBox_CHC_B, "While plotting the chart to every ADC \r\nreading will be added this value.");
            // 
            // TextBox_CHC_A
            // 
            TextBox_CHC_A.Location = new System.Drawing.Point(955, 28);
            TextBox_CHC_A.Name = "TextBox_CHC_A";
            TextBox_CHC_A.Size = new System.Drawing.Size(33, 20);
            TextBox_CHC_A.TabIndex = 174;
            TextBox_CHC_A.Text = "1";
            ToolTip1.SetToolTip(TextBox_CHC_A, "While plotting the chart every ADC reading \r\nwill be multiplied by this value.");
            // 
            // TextBox_SF_CHA
            // 
            TextBox_SF_CHA.Location = new System.Drawing.Point(715, 56);
            TextBox_SF_CHA.Name = "TextBox_SF_CHA";
            TextBox_SF_CHA.Size = new System.Drawing.Size(33, 20);
            TextBox_SF_CHA.TabIndex = 183;
            TextBox_SF_CHA.Text = "1";
            ToolTip1.SetToolTip(TextBox_SF_CHA, "Fast Fourier transform result scale factor.\r\nUsed for better visualization purposes. ");
            // 
            // TextBox_SF_CHB
            // 
            TextBox_SF_CHB.Location = new System.Drawing.Point(885, 56);
            TextBox_SF_CHB.Name = "TextBox_SF_CHB";
            TextBox_SF_CHB.Size = new System.Drawing.Size(33, 20);
            TextBox_SF_CHB.TabIndex = 186;
            TextBox_SF_CHB.Text = "1";
            ToolTip1.SetToolTip(TextBox_SF_CHB, "Fast Fourier transform result scale factor.\r\nUsed for better visualization purposes. ");
            // 
            // TextBox_SF_CHC
            // 
            TextBox_SF_CHC.Location = new System.Drawing.Point(1054, 56);
            TextBox_SF_CHC.Name = "TextBox_SF_CHC";
            TextBox_SF_CHC.Size = new System.Drawing.Size(33, 20);
            TextBox_SF_CHC.TabIndex = 189;
            TextBox_SF_CHC.Text = "1";
            ToolTip1.SetToolTip(TextBox_SF_CHC, "Fast Fourier transform result scale factor.\r\nUsed for better visualization purposes. ");
            // 
            // TabPage3
            // 
            TabPage3.BackColor = System.Drawing.Color.White;
            TabPage3.Controls.Add(Chart_CHC);
            TabPage3.Location = new System.Drawing.Point(4, 25);
            TabPage3.Name = "TabPage3";
            TabPage3.Padding = new System.Windows.Forms.Padding(3);
            TabPage3.Size = new System.Drawing.Size(853, 573);
            TabPage3.TabIndex = 2;
            TabPage3.Text = "CH_C";
            // 
            // Chart_CHC
            // 
            chartArea5.Name = "CHC";
            Chart_CHC.ChartAreas.Add(chartArea5);
            Chart_CHC.Location = new System.Drawing.Point(0, 0);
            Chart_CHC.Name = "Chart_CHC";
            series5.BorderWidth = 2;
            series5.ChartArea = "CHC";
            series5.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series5.Name = "CHC";
            Chart_CHC.Series.Add(series5);
            Chart_CHC.Size = new System.Drawing.Size(855, 577);
            Chart_CHC.TabIndex = 0;
            // 
            // TabPage2
            // 
            TabPage2.BackColor = System.Drawing.Color.White;
            TabPage2.Controls.Add(Chart_CHB);
            TabPage2.Location = new System.Drawing.Point(4, 25);
            TabPage2.Name = "TabPage2";
            TabPage2.Padding = new System.Windows.Forms.Padding(3);
            TabPage2.Size = new System.Drawing.Size(853, 573);
            TabPage2.TabIndex = 1;
            TabPage2.Text = "CH_B";
            // 
            // Chart_CHB
            // 
            chartArea4.Name = "CHB";
            Chart_CHB.ChartAreas.Add(chartArea4);
            Chart_CHB.Location = new System.Drawing.Point(0, 0);
            Chart_CHB.Name = "Chart_CHB";
            series3.BorderWidth = 2;
            series3.ChartArea = "CHB";
            series3.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series3.Name = "CHB";
            Chart_CHB.Series.Add(series3);
            Chart_CHB.Size = new System.Drawing.Size(855, 577);
            Chart_CHB.TabIndex = 1;
            // 
            // TabPage1
            // 
            TabPage1.BackColor = System.Drawing.Color.White;
            TabPage1.Controls.Add(Label_GS);
            TabPage1.Controls.Add(Chart_CHA);
            TabPage1.Location = new System.Drawing.Point(4, 25);
            TabPage1.Name = "TabPage1";
            TabPage1.Padding = new System.Windows.Forms.Padding(3);
            TabPage1.Size = new System.Drawing.Size(853, 573);
            TabPage1.TabIndex = 0;
            TabPage1.Text = "CH_A";
            // 
            // Label_GS
            // 
            Label_GS.BackColor = System.Drawing.Color.White;
            Label_GS.Font = new System.Drawing.Font("Microsoft Sans Serif", 48f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            Label_GS.ForeColor = System.Drawing.Color.Red;
            Label_GS.Location = new System.Drawing.Point(297, 229);
            Label_GS.Name = "Label_GS";
            Label_GS.Size = new System.Drawing.Size(308, 97);
            Label_GS.TabIndex = 182;
            Label_GS.Text = "..........";
            Label_GS.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            Label_GS.Visible = false;
            // 
            // Chart_CHA
            // 
            chartArea1.AxisY.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            chartArea1.AxisY.LabelStyle.Interval = 0d;
            chartArea1.AxisY.LabelStyle.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            chartArea1.Name = "CHA";
            Chart_CHA.ChartAreas.Add(chartArea1);
            Chart_CHA.Location = new System.Drawing.Point(0, 0);
            Chart_CHA.Name = "Chart_CHA";
            series1.BorderWidth = 2;
            series1.ChartArea = "CHA";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series1.Name = "CHA";
            Chart_CHA.Series.Add(series1);
            Chart_CHA.Size = new System.Drawing.Size(855, 577);
            Chart_CHA.TabIndex = 1;
            // 
            // TabControl1
            // 
            TabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            TabControl1.Controls.Add(TabPage1);
            TabControl1.Controls.Add(TabPage2);
            TabControl1.Controls.Add(TabPage3);
            TabControl1.Controls.Add(TabPage4);
            TabControl1.Controls.Add(TabPage5);
            TabControl1.Controls.Add(TabPage6);
            TabControl1.Location = new System.Drawing.Point(232, 120);
            TabControl1.Name = "TabControl1";
            TabControl1.SelectedIndex = 0;
            TabControl1.Size = new System.Drawing.Size(861, 602);
            TabControl1.TabIndex = 85;
            // 
            // TabPage4
            // 
            TabPage4.BackColor = System.Drawing.Color.White;
            TabPage4.Controls.Add(Chart_CHA_FFT);
            TabPage4.Location = new System.Drawing.Point(4, 25);
            TabPage4.Name = "TabPage4";
            TabPage4.Padding = new System.Windows.Forms.Padding(3);
            TabPage4.Size = new System.Drawing.Size(853, 573);
            TabPage4.TabIndex = 3;
            TabPage4.Text = "CH_A_FFT";
            // 
            // Chart_CHA_FFT
            // 
            chartArea3.AxisY.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            chartArea3.AxisY.LabelStyle.Interval = 0d;
            chartArea3.AxisY.LabelStyle.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            chartArea3.Name = "CHA";
            Chart_CHA_FFT.ChartAreas.Add(chartArea3);
            Chart_CHA_FFT.Location = new System.Drawing.Point(0, 0);
            Chart_CHA_FFT.Name = "Chart_CHA_FFT";
            series2.BorderWidth = 2;
            series2.ChartArea = "CHA";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series2.Name = "CHA";
            Chart_CHA_FFT.Series.Add(series2);
            Chart_CHA_FFT.Size = new System.Drawing.Size(855, 577);
            Chart_CHA_FFT.TabIndex = 2;
            // 
            // TabPage5
            // 
            TabPage5.BackColor = System.Drawing.Color.White;
            TabPage5.Controls.Add(Chart_CHB_FFT);
            TabPage5.Location = new System.Drawing.Point(4, 25);
            TabPage5.Name = "TabPage5";
            TabPage5.Padding = new System.Windows.Forms.Padding(3);
            TabPage5.Size = new System.Drawing.Size(853, 573);
            TabPage5.TabIndex = 4;
            TabPage5.Text = "CH_B_FFT";
            // 
            // Chart_CHB_FFT
            // 
            chartArea2.Name = "CHB";
            Chart_CHB_FFT.ChartAreas.Add(chartArea2);
            Chart_CHB_FFT.Location = new System.Drawing.Point(0, 0);
            Chart_CHB_FFT.Name = "Chart_CHB_FFT";
            series4.BorderWidth = 2;
            series4.ChartArea = "CHB";
            series4.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series4.Name = "CHB";
            Chart_CHB_FFT.Series.Add(series4);
            Chart_CHB_FFT.Size = new System.Drawing.Size(855, 577);
            Chart_CHB_FFT.TabIndex = 2;
            // 
            // TabPage6
            // 
            TabPage6.BackColor = System.Drawing.Color.White;
            TabPage6.Controls.Add(Chart_CHC_FFT);
            TabPage6.Location = new System.Drawing.Point(4, 25);
            TabPage6.Name = "TabPage6";
            TabPage6.Padding = new System.Windows.Forms.Padding(3);
            TabPage6.Size = new System.Drawing.Size(853, 573);
            TabPage6.TabIndex = 5;
            TabPage6.Text = "CH_C_FFT";
            // 
            // Chart_CHC_FFT
            // 
            chartArea6.Name = "CHC";
            Chart_CHC_FFT.ChartAreas.Add(chartArea6);
            Chart_CHC_FFT.Location = new System.Drawing.Point(0, 0);
            Chart_CHC_FFT.Name = "Chart_CHC_FFT";
            series6.BorderWidth = 2;
            series6.ChartArea = "CHC";
            series6.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series6.Name = "CHC";
            Chart_CHC_FFT.Series.Add(series6);
            Chart_CHC_FFT.Size = new System.Drawing.Size(855, 577);
            Chart_CHC_FFT.TabIndex = 1;
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label2.Location = new System.Drawing.Point(615, 4);
            Label2.Name = "Label2";
            Label2.Size = new System.Drawing.Size(117, 20);
            Label2.TabIndex = 159;
            Label2.Text = "CH_A = a*x + b";
            // 
            // Label3
            // 
            Label3.AutoSize = true;
            Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label3.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label3.Location = new System.Drawing.Point(591, 28);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(27, 20);
            Label3.TabIndex = 161;
            Label3.Text = "a=";
            // 
            // Label4
            // 
            Label4.AutoSize = true;
            Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label4.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label4.Location = new System.Drawing.Point(591, 56);
            Label4.Name = "Label4";
            Label4.Size = new System.Drawing.Size(27, 20);
            Label4.TabIndex = 163;
            Label4.Text = "b=";
            // 
            // Label5
            // 
            Label5.AutoSize = true;
            Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label5.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label5.Location = new System.Drawing.Point(591, 84);
            Label5.Name = "Label5";
            Label5.Size = new System.Drawing.Size(28, 20);
            Label5.TabIndex = 164;
            Label5.Text = "F=";
            // 
            // Label6
            // 
            Label6.AutoSize = true;
            Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label6.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label6.Location = new System.Drawing.Point(760, 84);
            Label6.Name = "Label6";
            Label6.Size = new System.Drawing.Size(28, 20);
            Label6.TabIndex = 171;
            Label6.Text = "F=";
            // 
            // Label7
            // 
            Label7.AutoSize = true;
            Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label7.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label7.Location = new System.Drawing.Point(760, 56);
            Label7.Name = "Label7";
            Label7.Size = new System.Drawing.Size(27, 20);
            Label7.TabIndex = 170;
            Label7.Text = "b=";
            // 
            // Label8
            // 
            Label8.AutoSize = true;
            Label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label8.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label8.Location = new System.Drawing.Point(760, 28);
            Label8.Name = "Label8";
            Label8.Size = new System.Drawing.Size(27, 20);
            Label8.TabIndex = 168;
            Label8.Text = "a=";
            // 
            // Label9
            // 
            Label9.AutoSize = true;
            Label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label9.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label9.Location = new System.Drawing.Point(783, 4);
            Label9.Name = "Label9";
            Label9.Size = new System.Drawing.Size(117, 20);
            Label9.TabIndex = 166;
            Label9.Text = "CH_B = a*x + b";
            // 
            // Label10
            // 
            Label10.AutoSize = true;
            Label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label10.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label10.Location = new System.Drawing.Point(928, 84);
            Label10.Name = "Label10";
            Label10.Size = new System.Drawing.Size(28, 20);
            Label10.TabIndex = 178;
            Label10.Text = "F=";
            // 
            // Label11
            // 
            Label11.AutoSize = true;
            Label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label11.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label11.Location = new System.Drawing.Point(928, 56);
            Label11.Name = "Label11";
            Label11.Size = new System.Drawing.Size(27, 20);
            Label11.TabIndex = 177;
            Label11.Text = "b=";
            // 
            // Label12
            // 
            Label12.AutoSize = true;
            Label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label12.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label12.Location = new System.Drawing.Point(928, 28);
            Label12.Name = "Label12";
            Label12.Size = new System.Drawing.Size(27, 20);
            Label12.TabIndex = 175;
            Label12.Text = "a=";
            // 
            // Label13
            // 
            Label13.AutoSize = true;
            Label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label13.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label13.Location = new System.Drawing.Point(952, 4);
            Label13.Name = "Label13";
            Label13.Size = new System.Drawing.Size(117, 20);
            Label13.TabIndex = 173;
            Label13.Text = "CH_C = a*x + b";
            // 
            // TreeView1
            // 
            TreeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            TreeView1.Location = new System.Drawing.Point(3, 120);
            TreeView1.Name = "TreeView1";
            TreeNode1.Checked = true;
            TreeNode1.ForeColor = System.Drawing.Color.Black;
            TreeNode1.Name = "SD_CARD";
            TreeNode1.Text = "SD_CARD";
            TreeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { TreeNode1 });
            TreeView1.Size = new System.Drawing.Size(221, 602);
            TreeView1.TabIndex = 180;
            // 
            // Label_Progress
            // 
            Label_Progress.AutoSize = true;
            Label_Progress.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            Label_Progress.ForeColor = System.Drawing.Color.Red;
            Label_Progress.Location = new System.Drawing.Point(1192, 28);
            Label_Progress.Name = "Label_Progress";
            Label_Progress.Size = new System.Drawing.Size(63, 31);
            Label_Progress.TabIndex = 181;
            Label_Progress.Text = "0 %";
            Label_Progress.Visible = false;
            // 
            // Timer1
            // 
            Timer1.Interval = 500;
            // 
            // CheckBox_CHA_FFT
            // 
            CheckBox_CHA_FFT.AutoSize = true;
            CheckBox_CHA_FFT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            CheckBox_CHA_FFT.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            CheckBox_CHA_FFT.Location = new System.Drawing.Point(671, 26);
            CheckBox_CHA_FFT.Name = "CheckBox_CHA_FFT";
            CheckBox_CHA_FFT.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            CheckBox_CHA_FFT.Size = new System.Drawing.Size(69, 24);
            CheckBox_CHA_FFT.TabIndex = 182;
            CheckBox_CHA_FFT.Text = "   FFT";
            ToolTip1.SetToolTip(CheckBox_CHA_FFT, "Fast Fourier transform enable/disable.");
            CheckBox_CHA_FFT.UseVisualStyleBackColor = true;
            // 
            // Label15
            // 
            Label15.AutoSize = true;
            Label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label15.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label15.Location = new System.Drawing.Point(671, 56);
            Label15.Name = "Label15";
            Label15.Size = new System.Drawing.Size(39, 20);
            Label15.TabIndex = 184;
            Label15.Text = "SF=";
            // 
            // Label16
            // 
            Label16.AutoSize = true;
            Label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label16.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label16.Location = new System.Drawing.Point(841, 56);
            Label16.Name = "Label16";
            Label16.Size = new System.Drawing.Size(39, 20);
            Label16.TabIndex = 187;
            Label16.Text = "SF=";
            // 
            // CheckBox_CHB_FFT
            // 
            CheckBox_CHB_FFT.AutoSize = true;
            CheckBox_CHB_FFT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            CheckBox_CHB_FFT.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            CheckBox_CHB_FFT.Location = new System.Drawing.Point(841, 26);
            CheckBox_CHB_FFT.Name = "CheckBox_CHB_FFT";
            CheckBox_CHB_FFT.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            CheckBox_CHB_FFT.Size = new System.Drawing.Size(69, 24);
            CheckBox_CHB_FFT.TabIndex = 185;
            CheckBox_CHB_FFT.Text = "   FFT";
            ToolTip1.SetToolTip(CheckBox_CHB_FFT, "Fast Fourier transform enable/disable.");
            CheckBox_CHB_FFT.UseVisualStyleBackColor = true;
            // 
            // Label17
            // 
            Label17.AutoSize = true;
            Label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            Label17.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            Label17.Location = new System.Drawing.Point(1010, 56);
            Label17.Name = "Label17";
            Label17.Size = new System.Drawing.Size(39, 20);
            Label17.TabIndex = 190;
            Label17.Text = "SF=";
            // 
            // CheckBox_CHC_FFT
            // 
            CheckBox_CHC_FFT.AutoSize = true;
            CheckBox_CHC_FFT.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            CheckBox_CHC_FFT.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            CheckBox_CHC_FFT.Location = new System.Drawing.Point(1010, 26);
            CheckBox_CHC_FFT.Name = "CheckBox_CHC_FFT";
            CheckBox_CHC_FFT.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            CheckBox_CHC_FFT.Size = new System.Drawing.Size(69, 24);
            CheckBox_CHC_FFT.TabIndex = 188;
            CheckBox_CHC_FFT.Text = "   FFT";
            ToolTip1.SetToolTip(CheckBox_CHC_FFT, "Fast Fourier transform enable/disable.");
            CheckBox_CHC_FFT.UseVisualStyleBackColor = true;
            // 
            // CheckBox_CHA_LOG
            // 
            CheckBox_CHA_LOG.AutoSize = true;
            CheckBox_CHA_LOG.Checked = true;
            CheckBox_CHA_LOG.CheckState = System.Windows.Forms.CheckState.Checked;
            CheckBox_CHA_LOG.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            CheckBox_CHA_LOG.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            CheckBox_CHA_LOG.Location = new System.Drawing.Point(671, 82);
            CheckBox_CHA_LOG.Name = "CheckBox_CHA_LOG";
            CheckBox_CHA_LOG.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            CheckBox_CHA_LOG.Size = new System.Drawing.Size(70, 24);
            CheckBox_CHA_LOG.TabIndex = 191;
            CheckBox_CHA_LOG.Text = "  LOG";
            ToolTip1.SetToolTip(CheckBox_CHA_LOG, "Fast Fourier transform logarithmic output.\r\nUsed for better visualization purposes. ");
            CheckBox_CHA_LOG.UseVisualStyleBackColor = true;
            // 
            // CheckBox_CHB_LOG
            // 
            CheckBox_CHB_LOG.AutoSize = true;
            CheckBox_CHB_LOG.Checked = true;
            CheckBox_CHB_LOG.CheckState = System.Windows.Forms.CheckState.Checked;
            CheckBox_CHB_LOG.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            CheckBox_CHB_LOG.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            CheckBox_CHB_LOG.Location = new System.Drawing.Point(841, 82);
            CheckBox_CHB_LOG.Name = "CheckBox_CHB_LOG";
            CheckBox_CHB_LOG.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            CheckBox_CHB_LOG.Size = new System.Drawing.Size(70, 24);
            CheckBox_CHB_LOG.TabIndex = 192;
            CheckBox_CHB_LOG.Text = "  LOG";
            ToolTip1.SetToolTip(CheckBox_CHB_LOG, "Fast Fourier transform logarithmic output.\r\nUsed for better visualization purposes. ");
            CheckBox_CHB_LOG.UseVisualStyleBackColor = true;
            // 
            // CheckBox_CHC_LOG
            // 
            CheckBox_CHC_LOG.AutoSize = true;
            CheckBox_CHC_LOG.Checked = true;
            CheckBox_CHC_LOG.CheckState = System.Windows.Forms.CheckState.Checked;
            CheckBox_CHC_LOG.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            CheckBox_CHC_LOG.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            CheckBox_CHC_LOG.Location = new System.Drawing.Point(1010, 82);
            CheckBox_CHC_LOG.Name = "CheckBox_CHC_LOG";
            CheckBox_CHC_LOG.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            CheckBox_CHC_LOG.Size = new System.Drawing.Size(70, 24);
            CheckBox_CHC_LOG.TabIndex = 193;
            CheckBox_CHC_LOG.Text = "  LOG";
            ToolTip1.SetToolTip(CheckBox_CHC_LOG, "Fast Fourier transform logarithmic output.\r\nUsed for better visualization purposes. ");
            CheckBox_CHC_LOG.UseVisualStyleBackColor = true;
            // 
            // GARVEVEL_APP
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            AutoScroll = true;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            BackColor = System.Drawing.Color.Navy;
            ClientSize = new System.Drawing.Size(1353, 725);
            Controls.Add(CheckBox_CHC_LOG);
            Controls.Add(CheckBox_CHB_LOG);
            Controls.Add(CheckBox_CHA_LOG);
            Controls.Add(Label17);
            Controls.Add(TextBox_SF_CHC);
            Controls.Add(CheckBox_CHC_FFT);
            Controls.Add(Label16);
            Controls.Add(TextBox_SF_CHB);
            Controls.Add(CheckBox_CHB_FFT);
            Controls.Add(Label15);
            Controls.Add(TextBox_SF_CHA);
            Controls.Add(CheckBox_CHA_FFT);
            Controls.Add(Label_Progress);
            Controls.Add(TreeView1);
            Controls.Add(TextBox_CHC_FILTER);
            Controls.Add(Label10);
            Controls.Add(Label11);
            Controls.Add(TextBox_CHC_B);
            Controls.Add(Label12);
            Controls.Add(TextBox_CHC_A);
            Controls.Add(Label13);
            Controls.Add(TextBox_CHB_FILTER);
            Controls.Add(Label6);
            Controls.Add(Label7);
            Controls.Add(TextBox_CHB_B);
            Controls.Add(Label8);
            Controls.Add(TextBox_CHB_A);
            Controls.Add(Label9);
            Controls.Add(TextBox_CHA_FILTER);
            Controls.Add(Label5);
            Controls.Add(Label4);
            Controls.Add(TextBox_CHA_B);
            Controls.Add(Label3);
            Controls.Add(TextBox_CHA_A);
            Controls.Add(Label2);
            Controls.Add(TabControl1);
            Controls.Add(Button_PLOT);
            Controls.Add(TextBox_Ymax);
            Controls.Add(Label21);
            Controls.Add(TextBox_Ymin);
            Controls.Add(Label20);
            Controls.Add(TextBox_Xmax);
            Controls.Add(Label19);
            Controls.Add(TextBox_Xmin);
            Controls.Add(Label14);
            Controls.Add(RadioButton1);
            Controls.Add(Button_Image);
            Controls.Add(Button_CLEAR);
            Controls.Add(TextBox_INPUT);
            Controls.Add(Label1);
            Controls.Add(RadioButton_SAVE);
            Controls.Add(RadioButton_OPEN);
            Controls.Add(RadioButton_DOWNLOAD_MEMORY);
            Controls.Add(RadioButton_REAL_TIME);
            Controls.Add(Button_HS_DAQ);
            Controls.Add(ShapeContainer1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximumSize = new System.Drawing.Size(1359, 753);
            MinimumSize = new System.Drawing.Size(1359, 753);
            Name = "GARVEVEL_APP";
            Text = "GARVEVEL HS DAQ   (Morgan Vale ©) ";
            TabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Chart_CHC).EndInit();
            TabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Chart_CHB).EndInit();
            TabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Chart_CHA).EndInit();
            TabControl1.ResumeLayout(false);
            TabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Chart_CHA_FFT).EndInit();
            TabPage5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Chart_CHB_FFT).EndInit();
            TabPage6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Chart_CHC_FFT).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
