namespace Obrotro.Console.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    ///     Allows a single task to be split into multiple tasks that come together in a way that the sum of the progress of
    ///     the individual tasks represent the progress of the whole task
    /// </summary>
    /// <remarks>
    ///     Example: Code that gets a list of objects and applies a specific operation to each one can split the task into two
    ///     parts: one that gets each object, and others that apply the operation.The task of performing an operation can be given a
    ///     ProgressInput, and each object can then be part of the same task.Thus it is possible to avoid code that sets the
    ///     progress to one object at time, and then jumps back when the next task is requested
    /// </remarks>
    public class ProgressCombiner
    {
        /// <summary>
        /// Receives the combined result. Its maximum becomes the total weight and its value becomes
        /// the achieved weight of all inputs.
        /// </summary>
        private readonly IProgressReporter _parent;

        /// <summary>
        /// Inputs are only ever added, never removed, so a finished input keeps counting toward the
        /// total.
        /// </summary>
        private readonly IList<ProgressInput> _progressSources = new List<ProgressInput>();

        /// <summary>
        /// Shared by every input of this combiner, so one input's read-modify-write and the
        /// recomputation it triggers do not interleave with another input's.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Task type considered when update description content
        /// </summary>
        private readonly string _taskType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressCombiner"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public ProgressCombiner(IProgressReporter parent)
        {
            this._parent = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        /// <summary>
        /// Initializes a progress combiner with the parent and current task.
        /// This method is used for those progress reporting tasks
        /// which need to customerize description contents.
        /// </summary>
        /// <param name="parent">The progress reporter.</param>
        /// <param name="taskType">The typename of current task.</param>
        public ProgressCombiner(IProgressReporter parent, string taskType)
        {
            this._parent = parent ?? throw new ArgumentNullException(nameof(parent));
            // A null or empty task type turns off the per-input description copies. A non-empty
            // one makes each input keep its own description and formatter.
            this._taskType = taskType;
        }

        /// <summary>
        ///     Creates multiple progress inputs and returns them paired with the objects passed in. The weight for each input is
        ///     calculated from the supplied objectToWeight func.
        /// </summary>
        /// <typeparam name="T">Type of each element in the collection</typeparam>
        /// <param name="objects">Objects to associate progress inputs with</param>
        /// <param name="objectToWeight">Calculate the weight for the progress input from the set of objects</param>
        public IList<ProgressReporterObjectPair<T>> CreateMultipleProgressInputs<T>(IEnumerable<T> objects, Func<T, double> objectToWeight)
        {
            if (objects == null)
            {
                throw new ArgumentNullException(nameof(objects));
            }

            if (objectToWeight == null)
            {
                throw new ArgumentNullException(nameof(objectToWeight));
            }

            // ToList runs the query at once, so every input is registered before the list is
            // returned and objectToWeight is called exactly once per object. An empty sequence
            // gives an empty list and adds no input.
            return (from x in objects select new ProgressReporterObjectPair<T>(this.CreateProgressInput(objectToWeight(x)), x)).
                        ToList();
        }

        /// <summary>
        ///     Creates multiple progress inputs and returns them paired with the objects passed in. The weight for each input is
        ///     passed in.
        /// </summary>
        /// <typeparam name="T">Type of each element in the collection</typeparam>
        /// <param name="objects">Objects to associate progress inputs with</param>
        /// <param name="weight">The weight associated with each object</param>
        public IList<ProgressReporterObjectPair<T>> CreateMultipleProgressInputs<T>(IEnumerable<T> objects, double weight)
        {
            return this.CreateMultipleProgressInputs(objects, x => weight);
        }

        /// <summary>
        /// Creates the multiple progress inputs.
        /// </summary>
        /// <param name="numberOfInputs">The number of inputs.</param>
        /// <param name="weights">The weights.</param>
        /// <returns></returns>
        public IProgressReporter[] CreateMultipleProgressInputs(int numberOfInputs, double weights)
        {
            // Zero gives an empty array and a negative count throws from the allocation. Every
            // input gets the same weight.
            IProgressReporter[] result = new IProgressReporter[numberOfInputs];
            for (int i = 0; i < numberOfInputs; i++)
            {
                result[i] = this.CreateProgressInput(weights);
            }

            return result;
        }

        /// <summary>
        ///     Creates a progress input which has an associated weight for this input, relative to all other progress sources
        /// </summary>
        public IProgressReporter CreateProgressInput(double progressWeight)
        {
            var progressSource = new ProgressInput(this, progressWeight);
            // Adding an input raises the parent's maximum at once, so overall progress can drop.
            // One finished input of weight 1 shows 1 of 1; adding a second of weight 1 makes it 1
            // of 2.
            lock (this._lockObject)
            {
                this._progressSources.Add(progressSource);
                this.ProgressUpdated();
            }
            return progressSource;
        }

        /// <summary>
        /// Creates a progress input which has an associated weight for this input,
        /// relative to all other progress sources, also with StringFormaterDesc parameter
        /// which is produced by the task.
        /// </summary>
        /// <param name="progressWeight">Current progress reporter's weigh.</param>
        /// <param name="desc">Description content discribe current progress state.</param>
        /// <returns></returns>
        public IProgressReporter CreateProgressInput(double progressWeight, StringFormaterDesc desc)
        {
            var progressSource = this.CreateProgressInput(progressWeight);
            // Without a task type the formatter is not applied to the input at all.
            if (IsLocalDescriptionNeeded(this._taskType))
            {
                progressSource.SetDescriptionContentsFormater(desc);
            }

            return progressSource;
        }

        /// <summary>
        ///     Create a new combiner which will output its progress to the parent supplied with its associated weight
        /// </summary>
        /// <remarks>
        ///     This is useful when multiple tasks need to combine their own progress within their own progress
        /// </remarks>
        public ProgressCombiner CreateChildCombiner(double progressWeight)
        {
            // The child reports into an input of this combiner. It sets that input's maximum to
            // its own total weight and the value to its achieved weight, so the input's fraction
            // equals the child's and this combiner scales it by progressWeight. The child has no
            // task type.
            return new ProgressCombiner(this.CreateProgressInput(progressWeight));
        }

        private void ProgressUpdated()
        {
            // Example: weights 1 and 3, with the first at 0.5 of 1 and the second at 2 of 2, give
            // achieved 0.5 + 3 = 3.5 of total 4. The parent then shows 87.5 percent.
            double totalWeight = 0;
            double achievedWeight = 0;
            bool isAnyIndeterminate = false;
            foreach (var progressSource in this._progressSources)
            {
                totalWeight += progressSource.Weight;
                // An input with a zero maximum still adds its weight to the total but contributes
                // no achieved weight, which avoids a division by zero.
                if (progressSource.ProgressMaximum != 0)
                {
                    // Values above the maximum are capped, so one input never counts for more than
                    // its weight.
                    achievedWeight += Math.Min(progressSource.ProgressValue, progressSource.ProgressMaximum) / progressSource.ProgressMaximum * progressSource.Weight;
                }
                isAnyIndeterminate |= progressSource.IsIndeterminate;
            }

            // With no inputs, or only zero weights, the parent shows 0 of 1 instead of a zero
            // maximum.
            if (totalWeight == 0)
            {
                achievedWeight = 0;
                totalWeight = 1;
            }

            // The maximum is set before the value because a ProgressInput parent clamps the value
            // to its current maximum. The reverse order could clip the value against the old
            // total.
            this._parent.IsIndeterminate = isAnyIndeterminate;
            this._parent.ProgressMaximum = totalWeight;
            this._parent.SetProgress(achievedWeight);
        }

        private string Title
        {
            get
            {
                return this._parent.Title;
            }

            set
            {
                this._parent.Title = value;
            }
        }

        private string DescriptionContents
        {
            get
            {
                return this._parent.DescriptionContents;
            }

            set
            {
                this._parent.DescriptionContents = value;
            }
        }

        /// <summary>
        /// Get or set formater description.
        /// </summary>
        public StringFormaterDesc DescriptionContentsFormater
        {
            get
            {
                return this._parent.DescriptionContentsFormater;
            }

            set
            {
                this._parent.DescriptionContentsFormater = value;
            }
        }

        /// <inheritdoc/>
        public void SetDescriptionContentsFormater(StringFormaterDesc formaterDesc)
        {
            this._parent.SetDescriptionContentsFormater(formaterDesc);
        }

        /// <inheritdoc/>
        public string GetDescriptionContents(string locale)
        {
            return this._parent.GetDescriptionContents(locale);
        }

        /// <summary>
        /// Judge if current progress reporter use its own Description member.
        /// </summary>
        /// <param name="taskType">Stargin used to judge.</param>
        /// <returns></returns>
        private static bool IsLocalDescriptionNeeded(string taskType)
        {
            // Any non-empty task type counts; its content is not inspected.
            return string.IsNullOrEmpty(taskType) ? false : true;
        }

        /// <summary>
        ///     A progress reporter which provides input to the parent combiner
        /// </summary>
        private class ProgressInput : IProgressReporter
        {
            private readonly ProgressCombiner _parent;

            private bool _isIndeterminate;

            private double _progressMaximum;

            private string _descriptionContents;

            private StringFormaterDesc _descriptionContentsFormater;

            public ProgressInput(ProgressCombiner parent, double weight)
            {
                this._parent = parent ?? throw new ArgumentNullException(nameof(parent));
                // The maximum starts at 1, so a new input counts as 0 of its weight. This setter
                // already recomputes the parent, before the input is added to the parent's list.
                this.IsIndeterminate = false;
                this.ProgressMaximum = 1;
                this.Weight = weight;
            }

            public string Title
            {
                get
                {
                    return this._parent.Title;
                }

                set
                {
                    this._parent.Title = value;
                }
            }

            public string DescriptionContents
            {
                get
                {
                    // With a task type each input reads its own copy; otherwise all inputs share
                    // the parent's description.
                    return IsLocalDescriptionNeeded(this._parent._taskType) ? this._descriptionContents : this._parent.DescriptionContents;
                }

                set
                {
                    if (IsLocalDescriptionNeeded(this._parent._taskType))
                    {
                        this._descriptionContents = value;
                    }

                    // The value is forwarded to the parent in both cases, so the last input to
                    // write sets the parent's description.
                    this._parent.DescriptionContents = value;
                }
            }

            public StringFormaterDesc DescriptionContentsFormater
            {
                get
                {
                    return IsLocalDescriptionNeeded(this._parent._taskType) ? this._descriptionContentsFormater : this._parent.DescriptionContentsFormater;
                }

                set
                {
                    if (IsLocalDescriptionNeeded(this._parent._taskType))
                    {
                        this._descriptionContentsFormater = value;
                    }

                    this._parent.DescriptionContentsFormater = value;
                }
            }

            public bool IsIndeterminate
            {
                get
                {
                    return this._isIndeterminate;
                }

                set
                {
                    // Unchanged values return early, so repeated assignments do not recompute the
                    // parent.
                    if (this._isIndeterminate == value)
                    {
                        return;
                    }

                    lock (this._parent._lockObject)
                    {
                        this._isIndeterminate = value;
                        this._parent.ProgressUpdated();
                    }
                }
            }

            public double ProgressMaximum
            {
                get
                {
                    return this._progressMaximum;
                }

                set
                {
                    if (this._progressMaximum == value)
                    {
                        return;
                    }

                    lock (this._parent._lockObject)
                    {
                        this._progressMaximum = value;
                        this._parent.ProgressUpdated();
                    }
                }
            }

            public double ProgressValue { get; private set; }

            public void UpdateProgress(Func<double, double> progressUpdater)
            {
                // The updater runs inside the combiner's lock, so it sees the latest value even
                // when several threads update inputs of the same combiner.
                lock (this._parent._lockObject)
                {
                    double newProgress = progressUpdater(this.ProgressValue);
                    // Clamped to the range 0 to ProgressMaximum. With a maximum of 1, an updater
                    // returning 1.4 stores 1 and one returning -0.2 stores 0.
                    this.ProgressValue = Math.Min(Math.Max(0, newProgress), this.ProgressMaximum);
                    this._parent.ProgressUpdated();
                }
            }

            public double Weight { get; private set; }

            /// <summary>
            /// Set the formatter description for progress combiner
            /// which will generate message dictionary based on passing resource manager,
            /// then set the description contents formater.
            /// If the task need to customerize description content,
            /// then reserve the formater in corresponding member.
            /// </summary>
            /// <param name="formaterDesc">Task produced formater description represents its state.</param>
            public void SetDescriptionContentsFormater(StringFormaterDesc formaterDesc)
            {
                // The dictionary is generated before the formatter is passed up, so the parent
                // receives it already filled for every listed language.
                formaterDesc.GenerateMessageDict();
                this._parent.SetDescriptionContentsFormater(formaterDesc);
                if (IsLocalDescriptionNeeded(this._parent._taskType))
                {
                    this.DescriptionContentsFormater = formaterDesc;
                    // Rendered once in the current UI culture; the stored text does not follow a
                    // later culture change.
                    this.DescriptionContents = formaterDesc.FormatByCulture(CultureInfo.CurrentUICulture);
                }
            }

            /// <summary>
            /// Get the description contents of current progress.
            /// </summary>
            /// <param name="locale">Language tag to be presnted.</param>
            /// <returns></returns>
            public string GetDescriptionContents(string locale)
            {
                return this._parent.GetDescriptionContents(locale);
            }
        }
    }
}
