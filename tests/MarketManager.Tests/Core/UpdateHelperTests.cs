/*
 * Checks UpdateHelper's nesting rules. BeginUpdate and EndUpdate count a depth, and marks and
 * actions are accepted only while that depth is above zero. UpdateFinished fires once, when the
 * outermost EndUpdate closes a dirty update, and the dirty state and actions are cleared after
 * that.
 */
using Raldator.Common.Data;
using Raldator.Common.Data.Util;
using Xunit;

namespace MarketManager.Tests.Core
{
    public class UpdateHelperTests
    {
        [Fact]
        public void NestedUpdatesRaiseOneChangeAtTheOutermostEnd()
        {
            UpdateHelper helper = new UpdateHelper();
            int finished = 0;
            helper.UpdateFinished += (sender, e) => finished++;

            // Outside an update a mark is refused and returns false.
            Assert.False(helper.MarkAsDirty());
            helper.BeginUpdate();
            helper.BeginUpdate();
            Assert.True(helper.MarkAsDirty());
            helper.MarkAsDirty();
            helper.EndUpdate();
            Assert.Equal(0, finished);
            helper.EndUpdate();
            // An extra EndUpdate beyond the opened depth raises no second event.
            helper.EndUpdate();
            Assert.Equal(1, finished);
            Assert.False(helper.IsDirty);

            // Nothing marked: no change.
            helper.BeginUpdate();
            // An update closed without any mark raises nothing.
            helper.EndUpdate();
            Assert.Equal(1, finished);
        }

        [Fact]
        public void ActionsAreCollectedOnlyDuringAnUpdateAndHandedOnOnce()
        {
            UpdateHelper<DataAction> helper = new UpdateHelper<DataAction>();
            int seen = -1;
            // The handler counts the actions while they still exist; once the event has run, they
            // are gone.
            helper.UpdateFinished += (sender, e) => seen = helper.Actions.Count;

            Assert.False(helper.AddAction(new DataAction(DataActionType.Insert)));
            helper.BeginUpdate();
            helper.AddAction(new DataAction(DataActionType.Insert));
            helper.AddAction(new DataAction(DataActionType.Remove), true);
            Assert.True(helper.HasCriticalAction);
            helper.EndUpdate();

            Assert.Equal(2, seen);
            Assert.Empty(helper.Actions);
            Assert.False(helper.HasCriticalAction);
        }
    }
}
