namespace Obrotro.Console.Common
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Provides utility methods for working with <see cref="StackTrace"/>.
    /// </summary>
    public static class StackTraceHelper
    {
        /// <summary>
        /// Gets a stack trace with specified cutoff type and current class as ends.
        /// </summary>
        /// <param name="cutoffType">Type of generating ends.</param>
        /// <returns></returns>
        public static string GetStackTrace(Type cutoffType)
        {
            var currentFrames = new StackTrace().GetFrames();
            string result = null;
            if (currentFrames != null)
            {
                // Only the leading run of frames from this helper and cutoffType is skipped; later
                // frames of those types are kept. Frames without a method or a declaring type are
                // left out of the text.
                var frames = currentFrames.SkipWhile(frame =>
                        frame.GetMethod().DeclaringType == cutoffType || frame.GetMethod().DeclaringType == typeof(StackTraceHelper)).ToList();
                StringBuilder builder = new StringBuilder();
                foreach (var frame in frames)
                {
                    var method = frame.GetMethod();
                    if (method != null && method.DeclaringType != null)
                    {
                        builder.AppendLine(method.DeclaringType.FullName + "." + method.Name);
                    }
                }

                result = builder.ToString();
            }

            return result;
        }
    }
}
