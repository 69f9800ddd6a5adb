/*
 * Wraps one Proto histogram bucket, reading index and count straight from it and incrementing it
 * in place; Lerp builds a new bucket blended from two.
 */
using Proto;

public class Int32DistributionStep
{
    public Int32DistributionStep(Proto.Int32DistributionStep data)
    {
        Data = data;
    }

    public Proto.Int32DistributionStep Data { get; private set; }
    public int Index { get { return Data.index; } }
    public int Value { get { return Data.value; } }

    public void Increment()
    {
        Data.value++;
    }

    /// <summary>
    /// At least one side must be non-null; a null side copies the other's count as it stands. With
    /// counts 4 and 8 and f of 0.5, the value is 6.
    /// </summary>
    public static Int32DistributionStep Lerp(Int32DistributionStep a, Int32DistributionStep b, Fixed f)
    {
        int value = a == null ? b.Value : b == null ? a.Value : Fixed.RoundToInt(Fixed.Lerp((Fixed)a.Value, (Fixed)b.Value, f));

        var lerpData = new Proto.Int32DistributionStep();
        lerpData.index = a == null ? b.Index : a.Index;
        lerpData.value = value;

        return new Int32DistributionStep(lerpData);
    }

    /// <summary>
    /// Returns the wrapped proto itself, so later changes to it show up in this step.
    /// </summary>
    public Proto.Int32DistributionStep ToProto()
    {
        return Data;
    }
}
