/*
 * Tests how progress reporters and combiners roll weighted child progress up into a parent. A
 * combiner gives each input a weight: an input's fraction of its own maximum, times its weight, is
 * added to the parent's value, and the weights add up to the parent's maximum. Child combiners
 * nest the same way, and indeterminate state and descriptions pass upward. The reporter's own
 * stepping, clamping and timed action are checked separately.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Threading.Tasks;
using Obrotro.Console.Common;
using Xunit;

namespace ProbeAgent.Tests.Library
{
    public class ProgressTests
    {
        private sealed class FakeResources : ResourceManager
        {
            /// <summary>
            /// Returning the key itself makes every description equal its resource name, so the
            /// expected strings are the names passed in.
            /// </summary>
            public override string GetString(string name, CultureInfo culture) => name;
        }

        [Fact]
        public void CombinerAddsWeightedInputsIntoTheParent()
        {
            var parent = new NullProgressReporter();
            var combiner = new ProgressCombiner(parent);
            var small = combiner.CreateProgressInput(1);
            var big = combiner.CreateProgressInput(3);

            small.SetProgress(0.5);
            big.ProgressMaximum = 2;
            big.Complete("done");

            // Weights 1 and 3 add up to a maximum of 4. Small at 0.5 of 1 adds 0.5, and big, once
            // complete, adds its whole weight of 3 whatever its own maximum of 2, giving 3.5.
            Assert.Equal(4, parent.ProgressMaximum);
            Assert.Equal(3.5, parent.ProgressValue);
            // Completing with a description passes that text up to the parent.
            Assert.Equal("done", parent.DescriptionContents);
        }

        [Fact]
        public void ChildCombinersScaleAndIndeterminateInputsPropagate()
        {
            var parent = new NullProgressReporter();
            var combiner = new ProgressCombiner(parent);
            combiner.CreateProgressInput(1).AddProgress(5);
            var child = combiner.CreateChildCombiner(2);
            var pairs = child.CreateMultipleProgressInputs(new[] { "a", "b", "c", "d" }, 1);
            pairs[0].Reporter.Complete();
            pairs[1].Reporter.IsIndeterminate = true;

            // The first input adds 5 but is clamped to its maximum of 1. The child, with weight 2,
            // has four inputs of weight 1 and one of them is complete, adding 2 * 1/4 = 0.5. That
            // gives 1.5 out of 1 + 2 = 3.
            Assert.Equal(3, parent.ProgressMaximum);
            Assert.Equal(1.5, parent.ProgressValue);
            // One indeterminate input anywhere below makes the parent indeterminate.
            Assert.True(parent.IsIndeterminate);
            // Each pair keeps the object it was made for next to its reporter, in input order.
            Assert.Equal("d", pairs[3].Object);
        }

        [Fact]
        public async Task InputsCanBeAddedWhileAnotherThreadReports()
        {
            var parent = new NullProgressReporter();
            var combiner = new ProgressCombiner(parent);
            var first = combiner.CreateProgressInput(1);
            // One thread keeps reporting on an existing input while another adds 3000 more. The
            // test passes only if both can use the combiner at once without throwing and all 3001
            // weights reach the maximum.
            var adding = Task.Run(() => { for (int i = 0; i < 3000; i++) combiner.CreateProgressInput(1); });
            while (!adding.IsCompleted)
            {
                first.SetProgress(0.5);
            }

            await adding;
            Assert.Equal(3001, parent.ProgressMaximum);
        }

        [Fact]
        public void ReporterStepsClampsAndCompletes()
        {
            var reporter = new NullProgressReporter { ProgressMaximum = 1 };
            reporter.SetProgress(0.2);
            // StepToward moves halfway from the current value to the target: 0.2 toward 1 gives
            // 0.6.
            reporter.StepToward(1);
            Assert.Equal(0.6, reporter.ProgressValue, 10);
            // A target below the current value leaves the value unchanged.
            reporter.StepToward(0.1);
            Assert.Equal(0.6, reporter.ProgressValue, 10);
            // Values are clamped to the range 0 to ProgressMaximum, so adding 5 stops at 1 and
            // setting -1 gives 0.
            reporter.AddProgress(5);
            Assert.Equal(1, reporter.ProgressValue);
            reporter.SetProgress(-1);
            Assert.Equal(0, reporter.ProgressValue);

            var empty = new NullProgressReporter();
            // Completing a reporter whose maximum was never set still yields a value of 1.
            empty.Complete();
            Assert.Equal(1, empty.ProgressValue);
        }

        [Fact]
        public void PerformActionReachesTheTargetEvenWhenTheActionFails()
        {
            var reporter = new NullProgressReporter { ProgressMaximum = 10 };
            // The action throws at once, yet the value has already moved to the target 4 when the
            // exception reaches the caller.
            Assert.Throws<TimeoutException>(() =>
                reporter.PerformAction(() => throw new TimeoutException(), 4, TimeSpan.FromMilliseconds(50)));
            Assert.Equal(4, reporter.ProgressValue);
        }

        [Fact]
        public void TaskTypedInputsKeepTheirOwnDescription()
        {
            var parent = new NullProgressReporter();
            // The combiner gets a description of its own. An input given its own description keeps
            // it, and the parent shows the description of the input created last.
            var combiner = new ProgressCombiner(parent, "copy");
            var first = combiner.CreateProgressInput(1, new StringFormaterDesc(new FakeResources(), "one"));
            combiner.CreateProgressInput(1, new StringFormaterDesc(new FakeResources(), "two"));

            Assert.Equal("one", first.DescriptionContents);
            Assert.Equal("two", parent.DescriptionContents);
            // Six is the number of entries in the parent's formatted message dictionary, one for
            // each language the formatter generates.
            Assert.Equal(6, parent.DescriptionContentsFormater._messageDict.Count);
        }
    }
}
