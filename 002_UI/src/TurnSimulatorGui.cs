/*
 * Draws a draggable debug window showing the current turn's duration, ping, time lag and framerate
 * lag. It reads them from the turns simulator, which is fetched once in Start.
 */
using System;
using Dungeons;
using UnityEngine;

public class TurnSimulatorGui : MonoBehaviour {
    private TurnsSimulator simulator;
    public Rect WindowRect = new Rect(0, 100, 140, 80);
    public int WindowId = 1938291;

    public void Start() {
        simulator = Singleton<DungeonManager>.Instance.Simulator.Turns;
    }

    public void OnGUI() {
        if (simulator.CurrentTurn == null) return;

        // Nothing is drawn until a turn exists. Keeping the returned rect preserves the window's
        // dragged position.
        WindowRect = GUILayout.Window(WindowId, WindowRect, TurnsWindow, "Turns");
    }
    
    private void TurnsWindow(int windowId) {
        int duration = simulator.CurrentTurn.Duration;
        // The values are ints, so the 0.## format prints them without decimals.
        GUILayout.Label(String.Format("Duration: {0,1:0.##}ms", duration));

        int ping = simulator.CurrentTurn.TotalPing;
        GUILayout.Label(String.Format("Ping: {0,1:0.##}ms", ping));

        int timeLag = simulator.CurrentTurn.TimeLag;
        GUILayout.Label(String.Format("Time Lag: {0,1:0.##}ms", timeLag));

        int fpsLag = simulator.CurrentTurn.TotalFramerateLag;
        GUILayout.Label(String.Format("Framerate Lag: {0,1:0.##}ms", fpsLag));

        GUI.DragWindow();
    }
}
