/*
 * Turns the measured frame rate into a lag estimate in milliseconds and feeds the simulator's
 * LocalFramerateLag in multiplayer only. Samples collect into one aggregate per Interval seconds,
 * and the last Length aggregates form a rolling window. Every Interval*Length seconds the window
 * maximum is added to a long-running total, and that total's average acts as a floor on the value
 * sent.
 */
using System;
using System.Collections.Generic;
using Dungeons;

using UnityEngine;

public class FramerateLagHistory : MonoBehaviour {

	public float Length = 5;
	public float Interval = 1;
	public float BonusFactor = 5;

	private float lastTracked = 0;
	private float lastTotal = 0;
	private Aggregate total = new Aggregate();
	private List<Aggregate> rollingHistory = new List<Aggregate>();
	private Aggregate current = new Aggregate();

	private void Update() {
		if (DungeonManager.Instance.Singleplayer) return;
		if (FramerateTracker.Instance.Current == 0) return;

		int tickRate = DungeonManager.Instance.Simulator.Turns.TickRate;
		// Clamping fps to 1..tickRate keeps lag at 1 or more; e.g. tickRate 30, fps 15: lag 2,
		// msTick 33.3, ms 66, plus a bonus of (2-1)*5*33.3 = 166, giving 232.
		int fps = Mathf.Clamp((int) FramerateTracker.Instance.Current, 1, tickRate);
 		float lag = (float)tickRate / fps;
		float msTick = 1f / tickRate * 1000f;
		int ms = (int) (lag * msTick);
		float bonusLag = (lag - 1) * BonusFactor;
		ms += (int) (bonusLag * msTick);
	
		current.Add(ms);
		if (Time.time > lastTracked + Interval) {
			rollingHistory.Add(current);
			current = new Aggregate();
			while (rollingHistory.Count > Length) {
				rollingHistory.RemoveAt(0);
			}
			UpdateTurnSimulator(); 
			lastTracked = Time.time;
		}
		if (Time.time > lastTotal + Interval * Length) {
			total.Add(GetCurrentMaxFramerateLag());
			lastTotal = Time.time;
		}
	}			

	private void UpdateTurnSimulator() {
	 	int ms = Math.Max(GetCurrentMaxFramerateLag(), total.Avg);
		DungeonManager.Instance.Simulator.Turns.LocalFramerateLag = ms;
	}

	private int GetCurrentMaxFramerateLag() {
		int max = 0;
		foreach (Aggregate avg in rollingHistory) {
			if (avg.Max > max) {
				max = avg.Max;
			}
		}
		return max;
	}

	public class Aggregate {
		public Aggregate() {
			Count = 0;
			Sum = 0;
			Max = 0;
		}

		public int Count { get; private set; }

		public int Sum { get; private set; }

		public int Max { get; private set; }

		public int Avg {
			get {
				// Guards the division when nothing has been added yet, since Count is then 0.
				if (Sum == 0) return 0;
				return Sum / Count;
			}
		}

		public void Add(int value) {
			Sum += value;
			Max = Math.Max(Max, value);
			Count ++;
		}
	}
}
