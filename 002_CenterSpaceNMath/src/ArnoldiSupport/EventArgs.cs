using System;

namespace ArnoldiSupport
{
  /// <summary>Event data of the progress, result, error, step, completion and exception events
  /// that the handlers in Delegates.cs receive; none carries more than EventArgs.</summary>
  internal class ProgressEventArgs : EventArgs { }

  internal class ResultReadyEventArgs : EventArgs { }

  internal class ErrorEventArgs : EventArgs { }

  internal class StepChangedEventArgs : EventArgs { }

  internal class CompletedEventArgs : EventArgs { }

  internal class ExceptionEventArgs : EventArgs { }
}
