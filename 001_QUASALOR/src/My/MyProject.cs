using System;
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.Devices;

namespace QUASALOR.My
{
    // The My namespace that the VB compiler would generate for QUASALOR: the start, whose main form is
    // GARVEVEL_APP, and the members that the form and MySettings use.
    internal static class MyProject
    {
        internal static readonly Computer Computer = new Computer();
        internal static readonly MyApplication Application = new MyApplication();
    }

    internal class MyApplication : WindowsFormsApplicationBase
    {
        [STAThread]
        internal static void Main(string[] args)
        {
            MyProject.Application.Run(args);
        }

        protected override void OnCreateMainForm()
        {
            MainForm = new GARVEVEL_APP();
        }
    }

    internal static class MySettingsProperty
    {
        internal static MySettings Settings
        {
            get { return MySettings.Default; }
        }
    }
}
