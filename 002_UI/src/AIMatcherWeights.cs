/*
 * Holds three integer weights for picking loop, biggest or random matches. Their sum is the range
 * for the weighted draw, and Lerp blends each weight on its own.
 */
using System;

[Serializable]
public class AIMatcherWeights
{
    public int LoopWeight;
    public int BiggestWeight;
    public int RandomWeight;

    public AIMatcherWeights()
    { }

    public int TotalWeight
    {
        get { return LoopWeight + BiggestWeight + RandomWeight; }
    }

    public void Lerp(AIMatcherWeights a, AIMatcherWeights b, Fixed f)
    {
        LoopWeight = Fixed.Lerp(a.LoopWeight, b.LoopWeight, f).IntValue;
        BiggestWeight = Fixed.Lerp(a.BiggestWeight, b.BiggestWeight, f).IntValue;
        RandomWeight = Fixed.Lerp(a.RandomWeight, b.RandomWeight, f).IntValue;
    }
}
