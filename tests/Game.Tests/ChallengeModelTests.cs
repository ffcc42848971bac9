/*
 * Checks how challenge data and the challenge model compute targets, add up progress over runs,
 * and decide completion. Model builds a model from data with a target, optional secondary target,
 * single-run and exact flags and starting progress. Each test then drives runs with
 * StartChallenge, UpdateProgress and CompletionCheck and reads the resulting state. The
 * description string takes the target as {0} and the secondary target as {1}.
 */
using Alrenix.Module.Challenge;
using Xunit;

namespace Game.Tests
{
    public class ChallengeModelTests
    {
        static ChallengeModel Model(int target, int secondaryTarget = 0, bool singleRun = false, bool exact = false, int progress = 0)
        {
            // The description lets GetDescription show the filled-in target and secondary target.
            ChallengeData data = new ChallengeData { target = target, secondaryTarget = secondaryTarget, singleRun = singleRun, exact = exact, description = "Collect {0} hearts in {1} runs" };
            return new ChallengeModel(data, 0, 1, 1, progress, 0);
        }

        [Fact]
        public void TargetGrowsWithEachPassByItsValueType()
        {
            ChallengeData data = new ChallengeData { target = 5, valueStep = 2 };

            // With the default value type the target stays 5 on every pass. Multiplier gives 5 × 3
            // = 15 on pass 3. Addition gives 5 on pass 1 and 5 + 2 × (3 − 1) = 9 on pass 3.
            Assert.Equal(5, data.GetTarget(3));
            data.valueType = ChallengeValueType.Multiplier;
            Assert.Equal(15, data.GetTarget(3));
            data.valueType = ChallengeValueType.Addition;
            Assert.Equal(5, data.GetTarget(1));
            Assert.Equal(9, data.GetTarget(3));
            // The model built with these arguments expects 9, the Addition target for pass 3.
            Assert.Equal(9, new ChallengeModel(data, 4, 3, 5, 0, 0).GetTarget());
        }

        [Fact]
        public void ProgressAddsUpOverRunsUnlessSingleRun()
        {
            ChallengeModel total = Model(5, progress: 3);
            ChallengeModel single = Model(5, singleRun: true, progress: 3);

            total.StartChallenge();
            single.StartChallenge();
            // Both models start at progress 3. The total model reaches 3 + 2 = 5, meeting the
            // target. The single-run model restarts at 0 each run and holds only 2.
            total.UpdateProgress(2);
            single.UpdateProgress(2);

            Assert.True(total.PrimaryTargetAchieved());
            Assert.Equal(2, single.GetProgress());
            Assert.False(single.PrimaryTargetAchieved());
        }

        [Fact]
        public void SecondaryTargetNeedsThatManyRunsReachingTheTarget()
        {
            ChallengeModel model = Model(3, secondaryTarget: 2, singleRun: true);

            model.StartChallenge();
            model.UpdateProgress(3);
            // Reaching the target in one run is not enough while the secondary target asks for 2
            // such runs; CompletionCheck records the run.
            Assert.False(model.IsCurrentlyComplete());
            model.CompletionCheck();
            model.StartChallenge();
            // A run that ends with no progress adds no secondary progress, so the count stays at
            // 1.
            model.CompletionCheck();
            Assert.Equal(1, model.GetSecondaryProgress());

            model.StartChallenge();
            model.UpdateProgress(3);
            Assert.True(model.IsCurrentlyComplete());
            // The second qualifying run makes it currently complete, but IsCompleted waits for
            // CompletionCheck.
            Assert.False(model.IsCompleted());
            model.CompletionCheck();
            Assert.True(model.IsCompleted());
            Assert.Equal("Collect 3 hearts in 2 runs", model.GetDescription());
        }

        [Fact]
        public void RequiredConditionAndFailureAreReArmedEachRun()
        {
            ChallengeModel model = Model(1);
            model.SetDefaultConditionValue(false);
            model.StartChallenge();
            model.UpdateProgress(1);
            // The default condition is false, so reaching the target alone does not complete the
            // run.
            Assert.False(model.IsCurrentlyComplete());
            model.SetConditionReached(true);
            model.Fail();
            // Fail blocks completion even after the condition is reached.
            Assert.False(model.IsCurrentlyComplete());
            Assert.False(model.IsCompletable());

            model.StartChallenge();
            // A new run makes the challenge completable again and resets the condition to its
            // default false, so the condition must be reached anew.
            Assert.True(model.IsCompletable());
            Assert.False(model.IsCurrentlyComplete());
            model.SetConditionReached(true);
            model.CompletionCheck();
            Assert.True(model.IsCompleted());
        }

        [Fact]
        public void DuringConditionCountsProgressOnlyWhileAllowed()
        {
            ChallengeModel model = Model(10);
            model.SetDefaultProgressAllowed(false);
            model.StartChallenge();

            // Progress is blocked by default. The first 4 is ignored, and the 2 counts while
            // allowed. The new run blocks progress again, so the last 4 is ignored, leaving 2.
            model.UpdateProgress(4);
            model.ToggleProgressAllowed(true);
            model.UpdateProgress(2);
            model.StartChallenge();
            model.UpdateProgress(4);

            Assert.Equal(2, model.GetProgress());
        }

        [Fact]
        public void ExactTargetFailsWhenPassed()
        {
            ChallengeModel model = Model(3, exact: true);

            model.UpdateProgress(3);
            Assert.True(model.PrimaryTargetAchieved());
            // An exact target of 3 is passed at 4, which loses the achievement and makes the
            // challenge no longer completable.
            model.UpdateProgress(1);

            Assert.False(model.PrimaryTargetAchieved());
            Assert.False(model.IsCompletable());
        }

        [Fact]
        public void PartialCompletionChecksBothFractions()
        {
            ChallengeModel model = Model(10, secondaryTarget: 4, progress: 5);
            // Progress 5 of 10 is 0.5. The target is not reached, so the secondary progress is 0
            // of 4.
            model.CompletionCheck();

            Assert.True(model.GetPartialCompletion(0.5f, 0f));
            Assert.False(model.GetPartialCompletion(0.6f, 0f));
            // 0.6 exceeds 0.5, and 0.25 would need one qualifying run of 4.
            Assert.False(model.GetPartialCompletion(0.5f, 0.25f));
            // With no secondary target, even a secondary fraction of 1 does not block partial
            // completion.
            Assert.True(Model(10, progress: 5).GetPartialCompletion(0.5f, 1f));
        }
    }
}
