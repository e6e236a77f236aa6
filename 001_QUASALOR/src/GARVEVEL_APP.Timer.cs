using System;
using System.Windows.Forms;

namespace QUASALOR
{
    public partial class GARVEVEL_APP
    {
        private void Timer1_Tick(object sender, EventArgs e)
        {
            if (this.lineCount == 0)
            {
                this.Label_GS.Text = "";
            }
            else if (this.lineCount == 1)
            {
                this.Label_GS.Text = ".";
            }
            else if (this.lineCount == 2)
            {
                this.Label_GS.Text = "..";
            }
            else if (this.lineCount == 3)
            {
                this.Label_GS.Text = "...";
            }
            else if (this.lineCount == 4)
            {
                this.Label_GS.Text = "....";
            }
            else if (this.lineCount == 5)
            {
                this.Label_GS.Text = ".....";
            }
            else if (this.lineCount == 6)
            {
                this.Label_GS.Text = "......";
            }
            else if (this.lineCount == 7)
            {
                this.Label_GS.Text = ".......";
            }
            else if (this.lineCount == 8)
            {
                this.Label_GS.Text = "........";
            }

            this.lineCount = this.lineCount + 1;

            if (this.lineCount == 9)
            {
                this.lineCount = 0;
            }

            Application.DoEvents();
        }
    }
}
