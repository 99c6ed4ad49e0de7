/*
 * An ITaskLogger that sends task reports only to this object's own trace output. StartStep names
 * the current step, and each Report call traces the message, tagged with its type and step,
 * followed by the details on a separate line if they are given. The XHTML flag is not used.
 */
using System;
using Microsoft.Practices.Unity;

namespace Obrotro.Console.Common
{
    public sealed class NullTaskLogger : CommonObject, ITaskLogger
    {
        private enum LogType
        {
            Error,
            Warning,
            Success,
            Info
        }

        public NullTaskLogger(IUnityContainer container) : base(container, false)
        {
        }

        private string _currentStep;

        public void StartStep(string stepName)
        {
            if (stepName == null)
            {
                throw new ArgumentNullException("stepName");
            }
            // Each call replaces the step, so later reports carry this name until the next
            // StartStep.
            _currentStep = stepName;
            TraceMsg("Starting log step {0}", _currentStep);
        }

        public void ReportError(string message, string details, bool detailsAreXhtmlFormatted)
        {
            LogLine(LogType.Error, message, details);
        }

        public void ReportWarning(string message, string details, bool detailsAreXhtmlFormatted)
        {
            LogLine(LogType.Warning, message, details);
        }

        public void ReportSuccess(string message, string details, bool detailsAreXhtmlFormatted)
        {
            LogLine(LogType.Success, message, details);
        }

        public void ReportInfo(string message, string details, bool detailsAreXhtmlFormatted)
        {
            LogLine(LogType.Info, message, details);
        }

        private void LogLine(LogType type, string message, string details)
        {
            // Error and Warning go to TraceErr, Success and Info to TraceMsg; the type prints by
            // name, e.g. "Warning (step Copy): disk low".
            if (LogType.Error != type && LogType.Warning != type)
            {
                TraceMsg("{0} (step {1}): {2}", type, _currentStep, message);
                if (details != null)
                {
                    // details is passed as an argument, so braces in it are logged as written.
                    TraceMsg("{0}", details);
                }
            }
            else
            {
                TraceErr("{0} (step {1}): {2}", type, _currentStep, message);
                if (details != null)
                {
                    TraceErr("{0}", details);
                }
            }

            // This check runs after tracing, so a report made before any StartStep is still
            // traced, with an empty step name, and then throws.
            if (_currentStep == null)
            {
                throw new InvalidOperationException("A logging step has not been started");
            }
        }
    }
}
