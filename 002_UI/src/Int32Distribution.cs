/*
 * Keeps a histogram of integers in fixed-width buckets keyed by bucket index, built from and
 * exported to a Proto.Int32Distribution. Adding a sample grows the matching bucket and
 * TotalWeight. Drawing a sample picks a bucket in proportion to its count and then a value inside
 * its range. Lerp blends two histograms bucket by bucket.
 */
using System.Collections.Generic;
using System.Linq;
using Proto;

public class Int32Distribution
{
    /// <summary>
    /// Wraps the same step protos held in Data, so Increment changes Data.steps entries too.
    /// Buckets created by AddSample are not added to Data.steps.
    /// </summary>
    private Dictionary<int, Int32DistributionStep> steps;

    public Int32Distribution(Proto.Int32Distribution data)
    {
        Data = data;
        PopulateSteps();
    }

    public Proto.Int32Distribution Data { get; private set; }

    public int StepSize { get { return Data.stepSize; } }
    /// <summary>
    /// Sum of all bucket counts; PopulateSteps sets it and AddSample keeps it in step.
    /// </summary>
    public int TotalWeight { get; private set; }

    /// <summary>
    /// With StepSize 10, sample 37 lands in bucket 3. C# integer division truncates, so -5 also
    /// lands in bucket 0. StepSize must be nonzero.
    /// </summary>
    public void AddSample(int sample)
    {
        var step = GetStep(sample);
        step.Increment();
        TotalWeight++;
    }

    /// <summary>
    /// Draws a number from 1 to TotalWeight, then walks the buckets adding up counts. With counts 2
    /// and 3 in walk order, a draw of 3 picks the second bucket. The value then comes from
    /// random.Range over that bucket's span. It returns -1 if the walk ends without a hit.
    /// </summary>
    public int GetSample(Outsmart.Random random)
    {
        int total = random.RangeInclusive(1, TotalWeight);

        int weight = 0;

        foreach (var step in steps.Values)
        {
            weight += step.Value;

            if (total <= weight)
            {
                int min = step.Index * StepSize;
                int max = (step.Index + 1) * StepSize;
                return random.Range(min, max);
            }
        }

        return -1;
    }

    /// <summary>
    /// Takes the union of bucket indexes from both sides; a bucket present on only one side keeps
    /// that side's count unblended. The result uses a's StepSize and ignores b's.
    /// </summary>
    public static Int32Distribution Lerp(Int32Distribution a, Int32Distribution b, Fixed f)
    {
        var allIndexes = new HashSet<int>();

        foreach (var index in a.steps.Keys)
        {
            if (!allIndexes.Contains(index))
            {
                allIndexes.Add(index);
            }
        }

        foreach (var index in b.steps.Keys)
        {
            if (!allIndexes.Contains(index))
            {
                allIndexes.Add(index);
            }
        }

        var lerpSteps = new List<Int32DistributionStep>();

        foreach (int index in allIndexes)
        {
            var stepA = a.steps.ContainsKey(index) ? a.steps[index] : null;
            var stepB = b.steps.ContainsKey(index) ? b.steps[index] : null;
            lerpSteps.Add(Int32DistributionStep.Lerp(stepA, stepB, f));
        }

        // Sorting by index makes the new proto list its buckets in ascending order.
        lerpSteps.Sort((Int32DistributionStep sa, Int32DistributionStep sb) =>
        {
            return (sa.Index < sb.Index) ? -1 : 1;
        });

        var lerpData = new Proto.Int32Distribution();
        lerpData.stepSize = a.StepSize;

        foreach (var lerpStep in lerpSteps)
        {
            lerpData.steps.Add(lerpStep.Data);
        }

        return new Int32Distribution(lerpData);
    }

    public override string ToString()
    {
        var sortedSteps = new List<Int32DistributionStep>(steps.Values);
        sortedSteps.Sort((Int32DistributionStep a, Int32DistributionStep b) =>
        {
            return (a.Index < b.Index) ? -1 : 1;
        });

        string result = "Mean " + GetMean() + "\n";

        foreach (var step in sortedSteps)
        {
            result += step.Index * StepSize + ", " + step.Value + "\n";
        }

        return result;
    }

    /// <summary>
    /// Keeps the maxSteps lowest-index buckets and drops higher ones. The step protos are the ones
    /// this object holds, as returned by Int32DistributionStep.ToProto.
    /// </summary>
    public Proto.Int32Distribution ToProto(int maxSteps)
    {
        var data = new Proto.Int32Distribution();
        data.stepSize = Data.stepSize;

        var sortedSteps = new List<Int32DistributionStep>(steps.Values);
        sortedSteps.Sort((Int32DistributionStep a, Int32DistributionStep b) =>
        {
            return (a.Index < b.Index) ? -1 : 1;
        });

        sortedSteps = new List<Int32DistributionStep>(sortedSteps.Take(maxSteps));

        foreach (var step in sortedSteps)
        {
            data.steps.Add(step.ToProto());
        }

        return data;
    }

    /// <summary>
    /// A duplicate index in the data would make Dictionary.Add throw.
    /// </summary>
    private void PopulateSteps()
    {
        steps = new Dictionary<int, Int32DistributionStep>();

        foreach (var stepData in Data.steps)
        {
            var step = new Int32DistributionStep(stepData);
            steps.Add(stepData.index, step);
            TotalWeight += stepData.value;
        }
    }

    private Int32DistributionStep GetStep(int sample)
    {
        int index = sample / StepSize;

        if (!steps.ContainsKey(index))
        {
            var data = new Proto.Int32DistributionStep();
            data.index = index;
            steps.Add(index, new Int32DistributionStep(data));
        }

        return steps[index];
    }

    /// <summary>
    /// Uses each bucket's lower bound as its value: buckets 0 and 2 with one count each and
    /// StepSize 10 give (0 + 20) / 2 = 10. It returns 0 when empty.
    /// </summary>
    private float GetMean()
    {
        int sum = 0;

        foreach (var step in steps.Values)
        {
            sum += step.Index * StepSize * step.Value;
        }

        return TotalWeight > 0 ? (float)sum / (float)TotalWeight : 0f;
    }
}
