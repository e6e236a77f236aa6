/*
 * Builds and shows a modal Windows Forms message box with an embedded image, a message that can
 * hold one clickable link, an OK, Yes/No or Yes/No/Cancel button set and an optional countdown
 * that closes the dialog with a preset result. The shorter ShowMessage overloads fill in defaults
 * and forward to the eight-argument overload, which lays out the controls, picks the focused
 * button and runs ShowDialog. A DialogContext carries the form and the result that the button
 * handlers write. A CountdownState owns the timer and counts elapsed time. A static flag shared by
 * all calls can turn display off, so the preset result is returned without showing anything.
 */
using System;
namespace ArnoldiSupport {
  class MessageDialog {
     /// <summary>
     /// Shared by every call. When false, the two shortest overloads return OK at once. The full
     /// overload still builds the form but skips ShowDialog and returns the result preset for the
     /// button set: OK for OK, and Cancel for YesNo and YesNoCancel.
     /// </summary>
     private static bool dialogsEnabled = true;
     /// <summary>
     /// Text searched for in the message when a caller supplies no link of its own.
     /// </summary>
     private static string defaultLinkText = ResourceLookup.GetString(53501);
     /// <summary>
     /// Passing this value as countdownSeconds creates no countdown label and no timer. The
     /// overloads without countdown arguments pass it.
     /// </summary>
     private static int noCountdown = 32767;
     /// <summary>
     /// Loaded once, when the class is first used, from a resource embedded in this assembly. Every
     /// dialog's picture box shares it.
     /// </summary>
     private static System.Drawing.Image dialogImage = System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceLookup.GetString(53540)));
     /// <summary>
     /// The private constructor means the class is used only through its static methods.
     /// </summary>
     private MessageDialog() {}
     public static void DisableDialogs() {
        dialogsEnabled = false;
    }
    public static void EnableDialogs() {
        dialogsEnabled = true;
    }
    public static System.Windows.Forms.DialogResult ShowMessage( IntPtr owner, string message, string caption) {
        if (dialogsEnabled)
            return ShowMessage(owner, message, caption, System.Windows.Forms.MessageBoxButtons.OK);
        else
            return System.Windows.Forms.DialogResult.OK;
    }
    public static System.Windows.Forms.DialogResult ShowMessage(IntPtr owner, string message, string link, string caption) {
        if (dialogsEnabled)
            return ShowMessage(owner, message, link, caption, System.Windows.Forms.MessageBoxButtons.OK);
        else
            return System.Windows.Forms.DialogResult.OK;
    }
    public static System.Windows.Forms.DialogResult ShowMessage(IntPtr owner, string message, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon) {
        return ShowMessage(owner, message, caption, buttons);
    }
    public static System.Windows.Forms.DialogResult ShowMessage(IntPtr owner, string message, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, System.Windows.Forms.MessageBoxDefaultButton defaultButton) {
        return ShowMessage(owner, message, caption, buttons);
    }
    public static System.Windows.Forms.DialogResult ShowMessage(IntPtr owner, string message, string caption, System.Windows.Forms.MessageBoxButtons buttons) {
        return ShowMessage(owner, message, caption, buttons, System.Windows.Forms.MessageBoxDefaultButton.Button1);
    }
    public static System.Windows.Forms.DialogResult ShowMessage(IntPtr owner, string message, string link, string caption, System.Windows.Forms.MessageBoxButtons buttons) {
        return ShowMessage(owner, message, link, caption, buttons, System.Windows.Forms.MessageBoxDefaultButton.Button1);
    }
    /// <summary>
    /// Because the default link text is used, a message that contains that text shows it as a link.
    /// </summary>
    public static System.Windows.Forms.DialogResult ShowMessage(IntPtr owner, string message, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxDefaultButton defaultButton) {
        return ShowMessage(owner, message, defaultLinkText, caption, buttons, defaultButton);
    }
    public static System.Windows.Forms.DialogResult ShowMessage(IntPtr owner, string message, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxDefaultButton defaultButton, int countdownSeconds, System.Windows.Forms.DialogResult timeoutResult) {
        return ShowMessage(owner, message, defaultLinkText, caption, buttons, defaultButton, countdownSeconds, timeoutResult);
    }
    public static System.Windows.Forms.DialogResult ShowMessage(IntPtr owner, string message, string link, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxDefaultButton defaultButton) {
        // With noCountdown no timer is created, so the timeout result passed here is never read.
        return ShowMessage(owner, message, link, caption, buttons, defaultButton, noCountdown, System.Windows.Forms.DialogResult.Cancel);
    }
    public static System.Windows.Forms.DialogResult ShowMessage(IntPtr owner, string message, string link, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxDefaultButton defaultButton, int countdownSeconds, System.Windows.Forms.DialogResult timeoutResult) {
      DialogContext context  = new DialogContext();
      context.CountdownSeconds = countdownSeconds;
      context.TimeoutResult = timeoutResult;
      // Starting result, overwritten by the OK case below and by the click or timeout handlers. It
      // is what the method returns if nothing else writes Result.
      context.Result = System.Windows.Forms.DialogResult.Cancel;
      bool hasCountdown = (context.CountdownSeconds != noCountdown);

      System.Windows.Forms.PictureBox pictureBox = new System.Windows.Forms.PictureBox();
      pictureBox.Image = dialogImage;
      pictureBox.Location = new System.Drawing.Point(10, 10);
      pictureBox.Size = dialogImage.Size;

      System.Windows.Forms.LinkLabel messageLabel = new System.Windows.Forms.LinkLabel();
      messageLabel.AutoSize = true;
      messageLabel.Location = new System.Drawing.Point(pictureBox.Right + 10, pictureBox.Top);
      messageLabel.Text = message;
      // The label auto-sizes to its text but stays within 350 by 200 pixels, and PreferredSize
      // honours this cap.
      messageLabel.MaximumSize = new System.Drawing.Size(350, 200);
      messageLabel.Size = messageLabel.PreferredSize;
      messageLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(OnLinkClicked);

      context.CountdownLabel = null;
      if (hasCountdown) {
        context.CountdownLabel = new System.Windows.Forms.Label();
        context.CountdownLabel.AutoSize = true;
        // Built from resource text around the timeout result's name and the starting seconds.
        // OnCountdownTick rebuilds it the same way with the remaining seconds.
        context.CountdownLabel.Text = ResourceLookup.GetString( 53296)
            + context.TimeoutResult.ToString() + ResourceLookup.GetString( 53299) + context.CountdownSeconds.ToString() + ResourceLookup.GetString( 53368);



        context.CountdownLabel.MaximumSize = new System.Drawing.Size(350, 200);
        context.CountdownLabel.Size = context.CountdownLabel.PreferredSize;
      }

      // A new LinkLabel links its whole text. Clearing the links leaves the message plain unless
      // the link text is found, and setting LinkArea then adds the single link that Links[0]
      // refers to.
      messageLabel.Links.Clear();
      int linkStart = messageLabel.Text.IndexOf(link);
      if (linkStart >= 0) {
        messageLabel.LinkArea = new System.Windows.Forms.LinkArea(linkStart, link.Length);
        // OnLinkClicked hands this Description to Process.Start, so the link text itself is what
        // gets opened.
        messageLabel.Links[0].Description = link;
      }

      context.DialogForm = new System.Windows.Forms.Form();
      context.DialogForm.Font = System.Drawing.SystemFonts.DialogFont;
      context.DialogForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      context.DialogForm.MinimizeBox = false;
      context.DialogForm.MaximizeBox = false;
      context.DialogForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      context.DialogForm.Text = caption;

      System.Collections.Generic.List<System.Windows.Forms.Button> dialogButtons = new System.Collections.Generic.List<System.Windows.Forms.Button>();
      // Each case places its buttons left to right inside the future panel, starting at x=0 with 5
      // pixels between them.
      switch (buttons) {
        case System.Windows.Forms.MessageBoxButtons.OK: {
            System.Windows.Forms.Button okButton = new System.Windows.Forms.Button();
            okButton.Location = new System.Drawing.Point(0, 0);
            okButton.Text = ResourceLookup.GetString(45204);
            okButton.Click += new EventHandler(context.OnOkClicked);
            dialogButtons.Add(okButton);
            // Escape clicks OK. Result is preset to OK here because OnOkClicked never writes it.
            context.DialogForm.CancelButton = okButton;
            context.Result = System.Windows.Forms.DialogResult.OK;
            break;
          }

        case System.Windows.Forms.MessageBoxButtons.YesNo: {
            System.Windows.Forms.Button yesButton = new System.Windows.Forms.Button();
            yesButton.Location = new System.Drawing.Point(0, 0);
            yesButton.Text = ResourceLookup.GetString(53385);
            yesButton.Click += new EventHandler(context.OnYesClicked);
            dialogButtons.Add(yesButton);

            System.Windows.Forms.Button noButton =  new System.Windows.Forms.Button();
            noButton.Location = new System.Drawing.Point(yesButton.Right + 5, 0);
            noButton.Text =  ResourceLookup.GetString( 53392);
            noButton.Click += new EventHandler(context.OnNoClicked);
            dialogButtons.Add(noButton);

            // Removes the title-bar close box. No CancelButton is set, so Escape selects no
            // button.
            context.DialogForm.ControlBox = false;
            break;
          }

        case System.Windows.Forms.MessageBoxButtons.YesNoCancel: {
            System.Windows.Forms.Button yesButton = new System.Windows.Forms.Button();
            yesButton.Location = new System.Drawing.Point(0, 0);
            yesButton.Text =  ResourceLookup.GetString( 53385);
            yesButton.Click += new EventHandler(context.OnYesInThreeClicked);
            dialogButtons.Add(yesButton);

            System.Windows.Forms.Button noButton = new System.Windows.Forms.Button();
            noButton.Location = new System.Drawing.Point(yesButton.Right + 5, 0);
            noButton.Text = ResourceLookup.GetString( 53392);
            noButton.Click += new EventHandler(context.OnNoInThreeClicked);
            dialogButtons.Add(noButton);

            System.Windows.Forms.Button cancelButton = new System.Windows.Forms.Button();
            cancelButton.Location = new System.Drawing.Point(noButton.Right + 5, 0);
            cancelButton.Text = ResourceLookup.GetString( 53397);
            cancelButton.Click += new EventHandler(context.OnCancelClicked);
            dialogButtons.Add(cancelButton);

            context.DialogForm.CancelButton = cancelButton;
            context.Result = System.Windows.Forms.DialogResult.Cancel;
            break;
          }

        // Any other MessageBoxButtons value, such as OKCancel, is rejected before the form is
        // shown.
        default:
          throw new CenterSpace.NMath.Core.InvalidArgumentException(ResourceLookup.GetString( 53410));
      }

      context.DialogForm.Controls.Add(messageLabel);

      System.Windows.Forms.Panel buttonPanel = new System.Windows.Forms.Panel();
      // The panel spans from the first button at x=0 to the right edge of the last, and is as tall
      // as the first button.
      buttonPanel.Size = new System.Drawing.Size(dialogButtons[dialogButtons.Count-1].Right, dialogButtons[0].Height);
      foreach (System.Windows.Forms.Button button in dialogButtons) {
        buttonPanel.Controls.Add(button);
      }
      // Centres the panel under the picture-plus-message block, offset by the 10-pixel margin and
      // never left of it. For example, with a label ending at x=252 and a 75-pixel panel: (252 -
      // 10 - 75) / 2 = 83, plus 10 gives x=93. The panel sits 14 pixels below whichever of the
      // picture or label is lower.
      buttonPanel.Location = new System.Drawing.Point(Math.Max(0, (messageLabel.Right - pictureBox.Left - buttonPanel.Width)/2) + 10, Math.Max(pictureBox.Bottom, messageLabel.Bottom) + 14);
      context.DialogForm.Controls.Add(pictureBox);
      context.DialogForm.Controls.Add(buttonPanel);

      if (hasCountdown) {
        context.DialogForm.Controls.Add(context.CountdownLabel);
        // Sits 16 pixels under the buttons, aligned with the message's left edge.
        context.CountdownLabel.Location = new System.Drawing.Point(messageLabel.Left, buttonPanel.Bottom + 16);
      }

      // Width keeps a 10-pixel right margin after the message, or fits the panel plus 20. Height
      // ends 11 pixels below the lowest control.
      context.DialogForm.ClientSize = new System.Drawing.Size(Math.Max(messageLabel.Right + 10, buttonPanel.Width + 20), hasCountdown ? context.CountdownLabel.Bottom + 11 : buttonPanel.Bottom + 11);

      // Focuses the requested button only if it exists. A request past the button count, such as
      // Button3 with YesNo, leaves focus to the form.
      switch (defaultButton) {
        case System.Windows.Forms.MessageBoxDefaultButton.Button1:
          if (dialogButtons.Count > 0)
            context.DialogForm.ActiveControl = dialogButtons[0];
          break;
        case System.Windows.Forms.MessageBoxDefaultButton.Button2:
          if (dialogButtons.Count > 1)
            context.DialogForm.ActiveControl = dialogButtons[1];
          break;
        case System.Windows.Forms.MessageBoxDefaultButton.Button3:
          if (dialogButtons.Count > 2)
            context.DialogForm.ActiveControl = dialogButtons[2];
          break;
      }

      if (dialogsEnabled) {
        // The Windows Forms timer ticks on the UI thread while ShowDialog runs its modal loop, so
        // tick handlers can touch the form directly.
        CountdownState state = new CountdownState();
        state.Dialog = context;
        state.CountdownTimer = null;
        if (hasCountdown) {
          state.ElapsedMilliseconds = 0;
          state.CountdownTimer = new System.Windows.Forms.Timer();
          state.CountdownTimer.Interval = 1000;
          state.CountdownTimer.Tick += new EventHandler(state.OnCountdownTick);
          state.CountdownTimer.Start();
        }
        // Blocks until a button handler or the countdown closes the form.
        state.Dialog.DialogForm.ShowDialog();
        // Stopped here as well because a button can close the form before the countdown reaches
        // zero.
        if (state.CountdownTimer != null)
          state.CountdownTimer.Stop();
      }

      return context.Result;
    }
    /// <summary>
    /// Starts whatever the clicked link's Description holds, which is the link text set when the
    /// message was laid out.
    /// </summary>
    private static void OnLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e){ System.Diagnostics.Process.Start( e.Link.Description); }
     /// <summary>
     /// Holds the form and the result for one dialog. The button handlers are bound to this
     /// instance, and ShowMessage reads Result after ShowDialog returns.
     /// </summary>
     private sealed class DialogContext {
        public int CountdownSeconds;
        public System.Windows.Forms.DialogResult TimeoutResult;
        public System.Windows.Forms.Form DialogForm;
        public System.Windows.Forms.DialogResult Result;
        public System.Windows.Forms.Label CountdownLabel;
        public DialogContext() { }
        /// <summary>
        /// Leaves Result untouched, since the OK case already preset it to OK.
        /// </summary>
        internal void OnOkClicked(object sender, EventArgs e) {
          DialogForm.Visible = false;
          DialogForm.Close();
          return;
        }
        /// <summary>
        /// Result is written after Close, but ShowDialog returns only after this handler finishes,
        /// so the caller still sees Yes.
        /// </summary>
        internal void OnYesClicked(object sender, EventArgs e) {
          DialogForm.Visible = false;
          DialogForm.Close();
          Result = System.Windows.Forms.DialogResult.Yes;
        }
        internal void OnNoClicked(object sender, EventArgs e) {
          DialogForm.Visible = false;
          DialogForm.Close();
          Result = System.Windows.Forms.DialogResult.No;
        }
        /// <summary>
        /// Same effect as OnYesClicked, but wired to the Yes/No/Cancel set.
        /// </summary>
        internal void OnYesInThreeClicked(object sender, EventArgs e) {
          DialogForm.Visible = false;
          DialogForm.Close();
          Result = System.Windows.Forms.DialogResult.Yes;
          return;
        }
        internal void OnNoInThreeClicked(object sender, EventArgs e) {
          DialogForm.Visible = false;
          DialogForm.Close();
          Result = System.Windows.Forms.DialogResult.No;
          return;
        }
        internal void OnCancelClicked(object sender, EventArgs e) {
          DialogForm.Visible = false;
          DialogForm.Close();
          Result = System.Windows.Forms.DialogResult.Cancel;
        }
      }
    /// <summary>
    /// Owns the countdown timer and the elapsed time for one dialog and writes the timeout result
    /// into the shared DialogContext.
    /// </summary>
    private sealed class CountdownState {
        public System.Windows.Forms.Timer CountdownTimer;
        public int ElapsedMilliseconds;
        public DialogContext Dialog;
        public CountdownState() {}
        /// <summary>
        /// Each tick adds the 1000 ms interval. With countdownSeconds 3, remaining reads 2, 1, then
        /// 0 on the third tick, and the label is refreshed each time.
        /// </summary>
        internal void OnCountdownTick(object sender, EventArgs e) {
            ElapsedMilliseconds += CountdownTimer.Interval;
            int remaining = Dialog.CountdownSeconds - ElapsedMilliseconds / 1000;
            Dialog.CountdownLabel.Text = ResourceLookup.GetString(53296)
                + Dialog.TimeoutResult.ToString() + ResourceLookup.GetString(53299) + remaining.ToString() + ResourceLookup.GetString(53368);
            // Closes only when remaining is exactly zero, stops the timer so no further tick runs,
            // and returns TimeoutResult to the caller.
            if (remaining == 0) {
                Dialog.DialogForm.Visible = false;
                Dialog.DialogForm.Close();
                CountdownTimer.Stop();
                Dialog.Result = Dialog.TimeoutResult;
            }
        }
    }
  }
}
