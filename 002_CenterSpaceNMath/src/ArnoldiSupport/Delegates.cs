/*
 * Event-handler signatures that take a sender and typed event args, plus TimerWaitCallback, whose
 * raw pointer and int parameters fit a callback handed to native code.
 */
using System;

namespace ArnoldiSupport
{
  internal delegate void ProgressHandler(object sender, ProgressEventArgs e);

  internal delegate void ResultReadyHandler(object sender, ResultReadyEventArgs e);

  internal delegate void TimerWaitCallback(IntPtr lpParameter, int TimerOrWaitFired);

  internal delegate void ErrorHandler(object sender, ErrorEventArgs e);

  internal delegate void StepChangedHandler(object sender, StepChangedEventArgs e);

  internal delegate void CompletedHandler(object sender, CompletedEventArgs e);

  internal delegate void ExceptionHandler(object sender, ExceptionEventArgs e);
}
