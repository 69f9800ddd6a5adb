using System;
using System.Collections.Generic;

/// <summary>
/// Samples the current turn's lag each update and folds the samples into per-Interval buckets. It
/// keeps the last Length buckets and pushes the result to TurnsSimulator.HistoricTimeLag.
/// </summary>
public class TurnTimeLagHistorySimulator : Simulator
{
	public class Aggregate
	{
		public int Count { get; private set; }
		public int Sum { get; private set; }
		public int Max { get; private set; }

        public int Avg
        {
            get
            {
                // Also guards against dividing by a zero Count when nothing has been added.
                if (Sum == 0)
                {
                    return 0;
                }
                return Sum / Count;
            }
        }

		public Aggregate()
		{
			Count = 0;
			Sum = 0;
			Max = 0;
		}

		public void Add(int value)
		{
			Sum += value;
			Max = Math.Max(Max, value);
			Count++;
		}
	}

	/// <summary>
	/// Five buckets of 1000 time units each.
	/// </summary>
	public const int Length = 5;
    public const int Interval = 1000;

	private TurnsSimulator turns;
    private int lastTracked;
    private int lastTotal;

    private Aggregate total = new Aggregate();
    private List<Aggregate> rollingHistory = new List<Aggregate>();
    private Aggregate current = new Aggregate();

	public TurnTimeLagHistorySimulator(int randomSeed, TurnsSimulator turns) : base(randomSeed)
	{
		this.turns = turns;
	}

	public override void Update()
	{
		base.Update();

		// It's very possible that the history simulator updates before the turn is updated.
		// In such a case, simply skip until the turns simulation is updated.
		if (turns.CurrentTurn == null)
		{
			return;
		}

        int lag = turns.CurrentTurn.CurrentTimeLag;

        // Currently it's possible for the lag to spike entirely due to first message 
        // sent.  We really can't just ignore the first message need to account for 
        // combat lag, startup, pausing, etc.  In any case, skip iterations where the 
        // lag is higher than MaxTimeDelta.  Basically, the inbound messages serve
        // as a pulse that's sampled in the TurnLagHistorySimulator to maintain a
        // history time for combat.
        if (lag > Turn.MaxTimeDelta)
        {
            return;
        }

        // Every stored sample is between 0 and MaxTimeDelta.
        current.Add(lag);

		if (time > lastTracked + Interval)
		{
			rollingHistory.Add(current);
			current = new Aggregate();

			// Drops the oldest buckets so at most Length remain.
			while (rollingHistory.Count > Length)
			{
				rollingHistory.RemoveAt(0);
			}

			// Runs after the new bucket is added, so the reported lag includes it.
			UpdateTurnSimulator();

			lastTracked = time;
		}

		if (time > lastTotal + Interval * Length)
		{
			// Once per Length times Interval, the rolling maximum feeds the long-run average.
			total.Add(GetCurrentMaxLag());
			lastTotal = time;
		}
	}

	private void UpdateTurnSimulator()
	{
		turns.HistoricTimeLag = GetHistoricTimeLag();
	}

    /// <summary>
    /// Returns the maximum of the total average time lag and the current max
    /// lag.
    /// </summary>
    private int GetHistoricTimeLag()
    {
        // For example, a rolling maximum of 60 and a long-run average of 90 give 90.
        return Math.Max(GetCurrentMaxLag(), total.Avg);
    }

	private int GetCurrentMaxLag()
	{
		int val = 0;
		foreach (var a in rollingHistory)
		{
			if (a.Max > val)
			{
				val = a.Max;
			}
		}
		return val;
	}
}
