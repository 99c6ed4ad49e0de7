using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Receives the progress of a task.
    /// </summary>
    public interface IProgressReporter
    {
        string Title { get; set; }

        string DescriptionContents { get; set; }

        StringFormaterDesc DescriptionContentsFormater { get; set; }

        bool IsIndeterminate { get; set; }

        double ProgressMaximum { get; set; }

        double ProgressValue { get; }

        /// <summary>
        /// Replaces the value with the updater's result for the current value.
        /// </summary>
        void UpdateProgress(Func<double, double> progressUpdater);

        void SetDescriptionContentsFormater(StringFormaterDesc formaterDesc);

        string GetDescriptionContents(string locale);
    }
}
