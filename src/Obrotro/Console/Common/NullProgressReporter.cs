/*
 * Keeps progress, title and description state for an IProgressReporter consumer without displaying
 * anything; GetDescriptionContents ignores the locale and returns the last stored text.
 */
using System;

namespace Obrotro.Console.Common
{
    public class NullProgressReporter : IProgressReporter
    {
        private readonly object _lockObject = new object();

        public string Title { get; set; }

        public string DescriptionContents { get; set; }

        public StringFormaterDesc DescriptionContentsFormater { get; set; }

        public bool IsIndeterminate { get; set; }

        public double ProgressMaximum { get; set; }

        public double ProgressValue { get; private set; }

        public void UpdateProgress(Func<double, double> progressUpdater)
        {
            lock (_lockObject)
            {
                // Read, update and store happen under one lock so concurrent updaters don't lose
                // steps. The result is clamped to 0..ProgressMaximum: with a maximum of 100, 130
                // stores 100 and -5 stores 0, and with the default maximum of 0 the value stays 0.
                var val = progressUpdater(ProgressValue);
                ProgressValue = Math.Min(Math.Max(0, val), ProgressMaximum);
            }
        }

        public void SetDescriptionContentsFormater(StringFormaterDesc formaterDesc)
        {
            DescriptionContentsFormater = formaterDesc;
            if (null != formaterDesc)
            {
                DescriptionContents = formaterDesc.FormatByDefault();
            }
        }

        public string GetDescriptionContents(string locale)
        {
            return DescriptionContents;
        }
    }
}
