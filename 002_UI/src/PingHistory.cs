/*
 * Samples Photon ping while in a room and feeds a latency estimate to the turn simulator. Every
 * Interval seconds the samples gathered so far become one bucket in a rolling history of at most
 * Length buckets. Every Interval*Length seconds the largest ping in that history is added to a
 * long-run total. The estimate is the larger of the recent maximum and the long-run average.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PingHistory : MonoBehaviour
{
	public float Length = 10;
	public float Interval = 1;

	private float lastTracked;
	private float lastTotal;
	private Aggregate total = new Aggregate();

	private List<Aggregate> rollingHistory = new List<Aggregate>();
	private Aggregate current = new Aggregate();

	private void Update()
	{
		if (!NetManager.Instance.Joined)
		{
			return;
		}

		var ping = PhotonNetwork.GetPing();
		// A zero reading is skipped and not counted as a sample.
		if (ping == 0)
		{
			return;
		}

		current.Add(ping);

		if (Time.time > lastTracked + Interval)
		{
			rollingHistory.Add(current);
			current = new Aggregate();
			while (rollingHistory.Count > Length) rollingHistory.RemoveAt(0);

			UpdateTurnSimulator();

			lastTracked = Time.time;
		}

		if (Time.time > lastTotal + Interval*Length)
		{
			total.Add(GetCurrentMaxPing());
			lastTotal = Time.time;
		}
	}

	private void UpdateTurnSimulator()
	{
		Dungeons.DungeonManager.Instance.Simulator.Turns.LocalPing = GetCurrentLatency();
	}

	private int GetCurrentLatency()
	{
		// Example: recent max 80 and long-run average 120 give 120, so a short quiet spell does
		// not lower the estimate.
		var result = Math.Max(GetCurrentMaxPing(), total.Avg);
		return result;
	}

	private int GetCurrentMaxPing()
	{
		var result = 0;
		foreach (var aggregate in rollingHistory)
		{
			if (aggregate.Max > result)
			{
				result = aggregate.Max;
			}
		}

		return result;
	}

	public class Aggregate
	{
		public Aggregate()
		{
			Count = 0;
			Sum = 0;
			Max = 0;
		}

		public int Count { get; private set; }
		public int Sum { get; private set; }
		public int Max { get; private set; }
		/// <summary>
		/// Integer division, e.g. Sum 250 over Count 3 gives 83; an empty aggregate reports 0.
		/// </summary>
		public int Avg { get { return Count==0 ? 0 : Sum/Count; } }

		public void Add(int value)
		{
			Sum += value;
			Max = Math.Max(Max, value);
			Count++;
		}
	}
}
