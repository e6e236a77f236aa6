using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUASALOR;
using Xunit;

namespace NMath.Tests
{
  // The program's own handlers, run on its form under Xvfb; the HS DAQ board is the stand-in in stubs/HidBoard.
  public class ProgramTests
  {
    static object Member( GARVEVEL_APP form, string name )
    {
      const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
      FieldInfo field = typeof( GARVEVEL_APP ).GetField( name, flags );
      return field != null ? field.GetValue( form ) : typeof( GARVEVEL_APP ).GetProperty( name, flags ).GetValue( form );
    }

    static void Handler( GARVEVEL_APP form, string name )
    {
      typeof( GARVEVEL_APP ).GetMethod( name, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( form, new object[] { form, EventArgs.Empty } );
    }

    static void WithForm( Action<GARVEVEL_APP> job )
    {
      GARVEVEL_APP form = new GARVEVEL_APP();
      try
      {
        form.Show();
        Application.DoEvents();
        job( form );
      }
      finally
      {
        form.Close();
        form.Dispose();
      }
    }

    [Fact]
    public void PlotSmoothsAndPutsTheSpectrumPeakAtTheSignalFrequency()
    {
      WithForm( form =>
      {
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
        Assert.Equal( 5.0, Math.Abs( Convert.ToDouble( peak[ 0 ] ) ), 9 );
        Assert.Equal( 200.0, Convert.ToDouble( peak[ 1 ] ), 6 );
        Assert.InRange( Convert.ToDouble( ( (DataTable)Member( form, "dt_chc_temp" ) ).Rows[ 100 ][ 1 ] ), -0.5, 0.5 );
      } );
    }

    [Fact]
    public void FileListAndDownloadGoThroughTheBoard()
    {
      string card = Path.Combine( Path.GetTempPath(), "quasalor-sd-" + Guid.NewGuid() );
      Directory.CreateDirectory( card );
      File.WriteAllText( Path.Combine( card, "DATA01.TXT" ), "100\r\n1;2;3\r\n" );
      string content = "100\r\n" + string.Concat( Enumerable.Range( 0, 30 ).Select( k => k + ";" + 2 * k + ";" + 3 * k + "\r\n" ) );
      File.WriteAllText( Path.Combine( card, "DATA02.TXT" ), content );
      Environment.SetEnvironmentVariable( "HS_DAQ_SD_CARD", card );
      try
      {
        WithForm( form =>
        {
          ( (RadioButton)Member( form, "RadioButton_DOWNLOAD_MEMORY" ) ).Checked = true;
          TreeNodeCollection files = ( (TreeView)Member( form, "TreeView1" ) ).Nodes[ 0 ].Nodes;
          Assert.Equal( new[] { "DATA01.TXT", "DATA02.TXT" }, files.Cast<TreeNode>().Select( n => n.Text.TrimEnd( '\0' ) ) );

          // The download asks "CLEAR INPUT TEXT BOX?"; the timer answers OK.
          ( (TreeView)Member( form, "TreeView1" ) ).SelectedNode = files[ 1 ];
          Timer ok = new Timer { Interval = 100 };
          ok.Tick += ( s, e ) => { foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f != form ).ToList() ) box.DialogResult = DialogResult.OK; };
          ok.Start();
          Handler( form, "TreeView1_DoubleClick" );
          ok.Dispose();
          Assert.Equal( content, ( (TextBox)Member( form, "TextBox_INPUT" ) ).Text );
        } );
      }
      finally
      {
        Environment.SetEnvironmentVariable( "HS_DAQ_SD_CARD", null );
        Directory.Delete( card, true );
      }
    }
  }
}
