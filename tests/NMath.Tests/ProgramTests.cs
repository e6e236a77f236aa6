/*
 * Drives the program's form through its private handlers and controls by reflection and checks
 * plotting, smoothing and the spectrum, the board's file list and downloads, save and open,
 * clearing, real-time input, screenshots and the unplugged state. The board's card folder and live
 * data come from the HS_DAQ_SD_CARD and HS_DAQ_LIVE_DATA environment variables, which each test
 * sets and clears itself. Modal message boxes and file dialogs are answered by a UI timer in
 * Answered while the handler that opened them waits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using QUASALOR;
using Xunit;

namespace NMath.Tests
{
  // The program's own handlers, run on its form under Xvfb; the HS DAQ board is the stand-in in stubs/HidBoard.
  public class ProgramTests
  {
    /// <summary>
    /// Looks for a non-public instance field first and falls back to a property of that name; if
    /// the name is neither, GetProperty returns null and the call throws.
    /// </summary>
    static object Member( GARVEVEL_APP form, string name )
    {
      const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
      FieldInfo field = typeof( GARVEVEL_APP ).GetField( name, flags );
      return field != null ? field.GetValue( form ) : typeof( GARVEVEL_APP ).GetProperty( name, flags ).GetValue( form );
    }

    static void Handler( GARVEVEL_APP form, string name )
    {
      // Calls the handler as if the form had raised the event, so the method must take (object,
      // EventArgs).
      typeof( GARVEVEL_APP ).GetMethod( name, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( form, new object[] { form, EventArgs.Empty } );
    }

    static void WithForm( Action<GARVEVEL_APP> job )
    {
      GARVEVEL_APP form = new GARVEVEL_APP();
      try
      {
        // Showing the form and pumping messages lets its load-time work finish before the job
        // runs.
        form.Show();
        Application.DoEvents();
        job( form );
      }
      finally
      {
        // The form is closed and disposed even when an assert fails, so no window is left open for
        // the next test.
        form.Close();
        form.Dispose();
      }
    }

    // Runs a job while a timer answers each box it opens with OK, after giving a file dialog fileName;
    // returns the texts of the message boxes in turn.
    static List<string> Answered( GARVEVEL_APP form, Action job, string fileName = null )
    {
      List<string> texts = new List<string>();
      // A Windows Forms timer ticks on the UI thread, so it still fires while a modal box started
      // inside the job pumps messages.
      Timer ok = new Timer { Interval = 100 };
      ok.Tick += ( s, e ) =>
      {
        // A file dialog keeps its form and the last DialogResult between uses.
        foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f != form && f.Visible ).ToList() )
        {
          // A file dialog is recognized by its editable combo box for the file name, which is
          // filled in before the dialog is accepted.
          ComboBox name = box.Controls.OfType<ComboBox>().FirstOrDefault( c => c.DropDownStyle == ComboBoxStyle.DropDown );
          if ( name != null )
          {
            name.Text = fileName;
            box.AcceptButton.PerformClick();
          }
          else if ( box.DialogResult == DialogResult.None )
          {
            // The box text is read from a private field; the null-conditional call adds null when
            // a box type has no such field.
            texts.Add( box.GetType().GetField( "msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance )?.GetValue( box ) as string );
            // Setting DialogResult closes the modal box; the None check keeps a box already
            // answered from being counted twice.
            box.DialogResult = DialogResult.OK;
          }
        }
      };
      ok.Start();
      try
      {
        job();
      }
      finally
      {
        // Disposing the timer stops it, so it cannot answer boxes from later tests.
        ok.Dispose();
      }
      return texts;
    }

    [Fact]
    public void PlotSmoothsAndPutsTheSpectrumPeakAtTheSignalFrequency()
    {
      WithForm( form =>
      {
        // 200 samples, 0.01 s apart: CHA is a 5 Hz sine, CHB is the constant 1, and CHC alternates
        // between +1 and -1.
        for ( int k = 0; k < 200; k++ )
        {
          ( (DataTable)Member( form, "dt_cha" ) ).Rows.Add( k / 100.0, Math.Sin( 2 * Math.PI * 5 * k / 100.0 ) );
          ( (DataTable)Member( form, "dt_chb" ) ).Rows.Add( k / 100.0, 1 );
          ( (DataTable)Member( form, "dt_chc" ) ).Rows.Add( k / 100.0, k % 2 == 0 ? 1 : -1 );
        }
        ( (TextBox)Member( form, "TextBox_CHA_A" ) ).Text = "2";
        ( (TextBox)Member( form, "TextBox_CHC_FILTER" ) ).Text = "2";
        ( (CheckBox)Member( form, "CheckBox_CHA_FFT" ) ).Checked = true;
        ( (CheckBox)Member( form, "CheckBox_CHA_LOG" ) ).Checked = false;
        Handler( form, "Button_PLOT_Click" );

        DataRow peak = ( (DataTable)Member( form, "dt_cha_fft" ) ).Rows.Cast<DataRow>().OrderByDescending( r => Convert.ToDouble( r[ 1 ] ) ).First();
        // At 100 samples a second, 200 samples give bins 0.5 Hz apart, so 5 Hz falls exactly on a
        // bin; Abs accepts the peak at either +5 or -5 Hz.
        Assert.Equal( 5.0, Math.Abs( Convert.ToDouble( peak[ 0 ] ) ), 9 );
        // A unit sine over 200 samples gives a bin magnitude of N/2 = 100, and the expected 200 is
        // twice that, with TextBox_CHA_A set to 2.
        Assert.Equal( 200.0, Convert.ToDouble( peak[ 1 ] ), 6 );
        // Smoothing the alternating +1/-1 series averages neighbours that cancel, so mid-series
        // values must lie near zero.
        Assert.InRange( Convert.ToDouble( ( (DataTable)Member( form, "dt_chc_temp" ) ).Rows[ 100 ][ 1 ] ), -0.5, 0.5 );

        // Limits past the table are brought back to it, and a click while the plot is built starts no second plot.
        ( (TextBox)Member( form, "TextBox_Xmin" ) ).Text = "-5";
        ( (TextBox)Member( form, "TextBox_Xmax" ) ).Text = "1000";
        Button plot = (Button)Member( form, "Button_PLOT" );
        DataTable chaTemp = (DataTable)Member( form, "dt_cha_temp" );
        bool clicked = false;
        // The click is queued at the 50th row and taken by the DoEvents that follows it.
        chaTemp.RowChanged += ( s, e ) => { if ( !clicked && chaTemp.Rows.Count == 50 ) { clicked = true; form.BeginInvoke( (Action)plot.PerformClick ); } };
        Handler( form, "Button_PLOT_Click" );
        // The plot button must be enabled again, and the rows must not be duplicated: with limits
        // of -5 and 1000, all 200 rows are expected once each.
        Assert.True( clicked && plot.Enabled );
        Assert.Equal( 200, ( (DataTable)Member( form, "dt_cha_temp" ) ).Rows.Count );
        Assert.Equal( 200, ( (DataTable)Member( form, "dt_cha_fft" ) ).Rows.Count );

        // A smoothing wider than the six rows of the range is narrowed to a window that fits in it.
        ( (TextBox)Member( form, "TextBox_Xmin" ) ).Text = "0";
        ( (TextBox)Member( form, "TextBox_Xmax" ) ).Text = "5";
        ( (TextBox)Member( form, "TextBox_CHB_FILTER" ) ).Text = "10";
        Handler( form, "Button_PLOT_Click" );
        // CHB is constant 1, so any window lying inside the rows averages to exactly 1.
        Assert.Equal( 1.0, Convert.ToDouble( ( (DataTable)Member( form, "dt_chb_temp" ) ).Rows[ 2 ][ 1 ] ), 6 );
      } );
    }

    [Fact]
    public void FileListAndDownloadGoThroughTheBoard()
    {
      string card = Path.Combine( Path.GetTempPath(), "quasalor-sd-" + Guid.NewGuid() );
      Directory.CreateDirectory( card );
      File.WriteAllText( Path.Combine( card, "DATA01.TXT" ), "100\r\n1;2;3\r\n" );
      // DATA02.TXT holds a header line of 100 and 30 rows of k;2k;3k.
      string content = "100\r\n" + string.Concat( Enumerable.Range( 0, 30 ).Select( k => k + ";" + 2 * k + ";" + 3 * k + "\r\n" ) );
      File.WriteAllText( Path.Combine( card, "DATA02.TXT" ), content );
      Environment.SetEnvironmentVariable( "HS_DAQ_SD_CARD", card );
      try
      {
        WithForm( form =>
        {
          ( (RadioButton)Member( form, "RadioButton_DOWNLOAD_MEMORY" ) ).Checked = true;
          TreeNodeCollection files = ( (TreeView)Member( form, "TreeView1" ) ).Nodes[ 0 ].Nodes;
          // TrimEnd drops any trailing NUL characters from the listed names.
          Assert.Equal( new[] { "DATA01.TXT", "DATA02.TXT" }, files.Cast<TreeNode>().Select( n => n.Text.TrimEnd( '\0' ) ) );

          // The download asks "CLEAR INPUT TEXT BOX?"; the timer answers OK.
          ( (TreeView)Member( form, "TreeView1" ) ).SelectedNode = files[ 1 ];
          Answered( form, () => Handler( form, "TreeView1_DoubleClick" ) );
          // The downloaded file must arrive in the input box exactly as stored.
          Assert.Equal( content, ( (TextBox)Member( form, "TextBox_INPUT" ) ).Text );
        } );
      }
      finally
      {
        // Clearing the variable makes later tests see no card.
        Environment.SetEnvironmentVariable( "HS_DAQ_SD_CARD", null );
        Directory.Delete( card, true );
      }
    }

    [Fact]
    public void SaveWritesTheTextBoxAndOpenReadsOnlyItsOwnFormat()
    {
      string folder = Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "quasalor-files-" + Guid.NewGuid() ) ).FullName;
      string saved = Path.Combine( folder, "saved.txt" ), other = Path.Combine( folder, "other.txt" );
      File.WriteAllText( other, "CHA,CHB,CHC\r\n1,2,3\r\n" );
      try
      {
        WithForm( form =>
        {
          TextBox input = (TextBox)Member( form, "TextBox_INPUT" );
          input.Text = "' two rows\r\n100\r\n1;2;3\r\n4;5;6\r\n";
          // Checking the radio button runs the save, and Answered types the target path into the
          // file dialog.
          Answered( form, () => ( (RadioButton)Member( form, "RadioButton_SAVE" ) ).Checked = true, saved );
          Assert.Equal( input.Text, File.ReadAllText( saved ) );

          Answered( form, () => ( (RadioButton)Member( form, "RadioButton_OPEN" ) ).Checked = true, saved );
          // Opening drops the leading comment line beginning with an apostrophe and keeps the
          // rest.
          Assert.Equal( "100\r\n1;2;3\r\n4;5;6\r\n", input.Text );
          // Column k of each row feeds channel k (CHA, CHB, CHC), at times 0 and 0.01.
          Assert.Equal( new[] { "0:1 0.01:4", "0:2 0.01:5", "0:3 0.01:6" }, new[] { "dt_cha", "dt_chb", "dt_chc" }.Select( t => string.Join( " ", ( (DataTable)Member( form, t ) ).Rows.Cast<DataRow>().Select( r => r[ 0 ] + ":" + r[ 1 ] ) ) ) );

          List<string> texts = Answered( form, () => ( (RadioButton)Member( form, "RadioButton_OPEN" ) ).Checked = true, other );
          // A comma-separated file is refused, and the last box shown must say so.
          Assert.StartsWith( "CAN NOT OPEN THE FILE", texts.Last() );
        } );
      }
      finally
      {
        Directory.Delete( folder, true );
      }
    }

    [Fact]
    public void ClearEmptiesTheFilesFieldsTextAndCharts()
    {
      // After clearing, the three CH*_A fields are expected to read "1", the six B and filter
      // fields "0", and the limits and the input box to be empty.
      string[] fields = { "TextBox_CHA_A", "TextBox_CHB_A", "TextBox_CHC_A", "TextBox_CHA_B", "TextBox_CHB_B", "TextBox_CHC_B", "TextBox_CHA_FILTER", "TextBox_CHB_FILTER", "TextBox_CHC_FILTER", "TextBox_Xmin", "TextBox_Xmax", "TextBox_Ymin", "TextBox_Ymax", "TextBox_INPUT" };
      WithForm( form =>
      {
        // Each channel's plain chart and its _FFT chart carry a series named after the channel,
        // six series in all.
        Series[] series = new[] { "CHA", "CHB", "CHC" }.SelectMany( ch => new[] { "", "_FFT" }.Select( fft => ( (Chart)Member( form, "Chart_" + ch + fft ) ).Series[ ch ] ) ).ToArray();
        ( (TreeView)Member( form, "TreeView1" ) ).Nodes[ 0 ].Nodes.Add( "DATA01.TXT" );
        foreach ( string field in fields )
          ( (TextBox)Member( form, field ) ).Text = "7";
        foreach ( Series line in series )
          line.Points.AddXY( "0", 1.0 );

        // The clear runs through Answered, so any box it opens is answered OK.
        Answered( form, () => Handler( form, "Button_CLEAR_Click" ) );
        Assert.Empty( ( (TreeView)Member( form, "TreeView1" ) ).Nodes[ 0 ].Nodes );
        Assert.Equal( new[] { "1", "1", "1", "0", "0", "0", "0", "0", "0", "", "", "", "", "" }, fields.Select( field => ( (TextBox)Member( form, field ) ).Text ) );
        Assert.All( series, line => Assert.Empty( line.Points ) );
      } );
    }

    [Fact]
    public void RealTimeAppendsTheLiveLinesInTurnUntilAnotherOptionIsPicked()
    {
      string live = Path.GetTempFileName();
      string[] readings = { "1;2;3", "4;5;6", "7;8;9" };
      File.WriteAllLines( live, readings );
      Environment.SetEnvironmentVariable( "HS_DAQ_SD_CARD", Path.GetTempPath() );
      Environment.SetEnvironmentVariable( "HS_DAQ_LIVE_DATA", live );
      try
      {
        WithForm( form =>
        {
          TextBox input = (TextBox)Member( form, "TextBox_INPUT" );
          Timer other = new Timer { Interval = 50 };
          // Once more lines than readings + 1 have arrived, the reading has wrapped past the
          // file's end, and picking RadioButton1 ends the real-time mode, which lets the job
          // return.
          other.Tick += ( s, e ) => { if ( input.Lines.Length > readings.Length + 1 ) ( (RadioButton)Member( form, "RadioButton1" ) ).Checked = true; };
          other.Start();
          Answered( form, () => ( (RadioButton)Member( form, "RadioButton_REAL_TIME" ) ).Checked = true );
          other.Dispose();
          // The text ends in "\r\n", so Lines has one empty entry more than the number of
          // readings.
          int count = input.Lines.Length - 1;
          // Line k must be readings[k % 3]: the file is replayed in order from its start each time
          // it runs out.
          Assert.Equal( string.Concat( Enumerable.Range( 0, count ).Select( k => readings[ k % readings.Length ] + "\r\n" ) ), input.Text );
          Assert.InRange( count, readings.Length + 1, int.MaxValue );
        } );
      }
      finally
      {
        Environment.SetEnvironmentVariable( "HS_DAQ_SD_CARD", null );
        Environment.SetEnvironmentVariable( "HS_DAQ_LIVE_DATA", null );
        File.Delete( live );
      }
    }

    [Fact]
    public void ScreenshotWritesTheWindowAsJpgAndStartsExplorer()
    {
      string parent = Path.Combine( Path.GetTempPath(), "quasalor-shot-" + Guid.NewGuid() );
      string cwd = Environment.CurrentDirectory;
      // The working directory is moved to a fresh "shots" folder so the image is written under
      // parent, and the finally block restores it.
      Environment.CurrentDirectory = Directory.CreateDirectory( Path.Combine( parent, "shots" ) ).FullName;
      try
      {
        // Process.Start throws when explorer.exe is not on PATH, so the handler returns only once it is started.
        WithForm( form =>
        {
          Handler( form, "Button_Image_Click" );
          // Under Mono libgdiplus keeps the backslash, so the jpg lands beside the folder as "shots\HS_DAQ_<date>.jpg",
          // a name that MONO_IOMAP keeps the test from opening: its listing is checked.
          FileInfo shot = new DirectoryInfo( parent ).GetFiles( "*HS_DAQ_*.jpg", SearchOption.AllDirectories ).Single();
          // The name must be HS_DAQ_ followed by six groups of digits and the .jpg extension, and
          // the file must not be empty.
          Assert.Matches( @"HS_DAQ_\d+_\d+_\d+_\d+_\d+_\d+\.jpg$", shot.Name );
          Assert.NotEqual( 0, shot.Length );
        } );
      }
      finally
      {
        Environment.CurrentDirectory = cwd;
        Directory.Delete( parent, true );
      }
    }

    [Fact]
    public void UnpluggedBoardLightsNotConnectedAndFileListListsNothing()
    {
      // With no card variable set, the board is expected to show as not connected.
      Environment.SetEnvironmentVariable( "HS_DAQ_SD_CARD", null );
      WithForm( form =>
      {
        Assert.Equal( "HS DAQ USB NOT CONNECTED", ( (Button)Member( form, "Button_HS_DAQ" ) ).Text );
        // Choosing the download option must show exactly one box, "USB NOT CONNECTED", and list no
        // files.
        Assert.Equal( new[] { "USB NOT CONNECTED" }, Answered( form, () => ( (RadioButton)Member( form, "RadioButton_DOWNLOAD_MEMORY" ) ).Checked = true ) );
        Assert.Empty( ( (TreeView)Member( form, "TreeView1" ) ).Nodes[ 0 ].Nodes );
      } );
    }
  }
}
