/*
 * A user control that shows a text message above a progress bar. The parameterless constructor
 * builds both controls, and the second constructor then fills them in, clamping the given value
 * into the bar's range first.
 */
using System.Windows.Forms;

namespace ArnoldiSupport
{
	/// <summary>
	/// Shows a message with a progress bar.
	/// </summary>
	internal class ProgressForm : UserControl
	{
    private Label messageLabel;
    private ProgressBar progressBar;
    private System.ComponentModel.IContainer components = null;
    
    internal ProgressForm()
		{
			InitializeComponent();
		}

    internal ProgressForm( string message, int value,
                                               int maximum ) : this()
    {
      // Clamp value into 0..maximum before it is assigned, because ProgressBar.Value throws
      // outside Minimum..Maximum. For example, value 12 with maximum 10 becomes 10, and value -3
      // becomes 0.
      if ( value > maximum )
        value = maximum;

      if ( value < 0 )
        value = 0;
      
      messageLabel.Text = message;

      // Minimum is set to match the lower clamp bound used above.
      progressBar.Minimum = 0;
      progressBar.Maximum = maximum;
      progressBar.Value   = value;
    }

    
    protected override void Dispose( bool disposing )
    {
      if ( disposing )
      {
        if ( components != null )
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }


    private void InitializeComponent()
    {
      messageLabel = new Label();
      
      progressBar = new ProgressBar();

      this.SuspendLayout();
      
      // messageLabel
      //
      messageLabel.Anchor =
        ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right);

      messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      messageLabel.Location = new System.Drawing.Point(9, 10);
      messageLabel.Name = ResourceLookup.GetString(111451);
      messageLabel.Size = new System.Drawing.Size(179, 34);
      messageLabel.TabIndex = 0;
      messageLabel.Text = ResourceLookup.GetString(111472);
      messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

      // progressBar
      //
      progressBar.Anchor =
        ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right);

      progressBar.Location = new System.Drawing.Point(9, 45);
      progressBar.Name = ResourceLookup.GetString(111483);
      progressBar.Size = new System.Drawing.Size(179, 20);
      progressBar.TabIndex = 1;

      // ProgressForm
      this.Controls.Add(progressBar);
      this.Controls.Add(messageLabel);
      this.Name = ResourceLookup.GetString(111490);
      this.Size = new System.Drawing.Size(201, 78);
      this.ResumeLayout(false);
    }
  }
}
