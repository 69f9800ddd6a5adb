/*
 * Collects each player's reported turn and readiness and decides when play can resume. Reports are
 * keyed by player ID, and a newer report replaces an older one. Nothing is decided until at least
 * NetManager's PlayerCount reports are held. If all players are on one turn and ready, the set is
 * cleared and a resume time is broadcast. Otherwise, ready players behind the newest turn are
 * removed and sent a catch-up, so they must report again.
 */
using UnityEngine;
using System.Collections.Generic;
using Dungeons;

public class WaitingPlayer {
    public WaitingPlayer(PhotonPlayer player, int turn, bool ready) {
        this.Player = player;
        this.Turn = turn;
        this.Ready = ready;
    }

    public PhotonPlayer Player { get; private set; }
	public int Turn { get; private set; }
	public bool Ready { get; private set; }

    public void SetReady() {
        this.Ready = true;
    }
}

public class TurnSynchronizer
{
    private TurnsSimulator turns;
	private Dictionary<int, WaitingPlayer> waitingPlayers;

	public TurnSynchronizer(TurnsSimulator turns) {
        this.turns = turns;
		this.waitingPlayers = new Dictionary<int, WaitingPlayer>();
	}

    public void AddWaitingPlayer(PhotonPlayer player, int turn, bool ready) {
        WaitingPlayer waitingPlayer = new WaitingPlayer(player, turn, ready);
        // Removing first lets Add replace a player's earlier report without throwing on a
        // duplicate key.
        if (this.waitingPlayers.ContainsKey(player.ID)) {
            this.waitingPlayers.Remove(player.ID);
        }
        this.waitingPlayers.Add(player.ID, waitingPlayer);
        this.UpdateWaitingPlayers();
    }

    public void SetPlayerReady(PhotonPlayer player) {
        // Readiness sent by a player with no report is ignored.
        if (!this.waitingPlayers.ContainsKey(player.ID)) return;

        WaitingPlayer waitingPlayer = waitingPlayers[player.ID];
        waitingPlayer.SetReady();

        this.UpdateWaitingPlayers();
    }

	private bool ReadyToResume() {
		if (!AllPlayersOnSameTurn()) {
			return false;
		}
		
		foreach (KeyValuePair<int, WaitingPlayer> item in waitingPlayers) {
			if (!item.Value.Ready) {
				return false;
			}
		}
		
		return true;
	}
	
	private bool AllPlayersOnSameTurn() {
		return GetOldestPlayerTurn() == GetNewestPlayerTurn();
	}

    private void CheckPlayerTurnSync() {
        int oldestTurn = this.GetOldestPlayerTurn();
        int newestTurn = this.GetNewestPlayerTurn();
        int diff = newestTurn - oldestTurn;

        // Only gaps of more than one turn warn. Turns 5 and 7 log a warning; turns 5 and 6 do not.
        if (diff > 1) Debug.LogWarning("Players out of sync by " + diff + " turns");
    }
	
	private int GetOldestPlayerTurn() {
		int turn = int.MaxValue;
		
		foreach (KeyValuePair<int, WaitingPlayer> item in waitingPlayers) {
			turn = Mathf.Min(item.Value.Turn, turn);
		}
		
		return turn;
	}
	
	private int GetNewestPlayerTurn() {
		int turn = int.MinValue;
		
		foreach (KeyValuePair<int, WaitingPlayer> item in waitingPlayers) {
			turn = Mathf.Max(item.Value.Turn, turn);
		}
		
		return turn;
	}
	
	private List<WaitingPlayer> GetCatchUpPlayers() {
		int newestTurn = GetNewestPlayerTurn();
		List<WaitingPlayer> playersToCatchUp = new List<WaitingPlayer>();
		
		foreach (KeyValuePair<int, WaitingPlayer> item in waitingPlayers) {
			// only add players that are already ready for next turn but haven't advanced yet
			if (item.Value.Ready && item.Value.Turn < newestTurn) {
				playersToCatchUp.Add(item.Value);
			}
		}
		
		return playersToCatchUp;
	}

    private void UpdateWaitingPlayers() {
        // A caught-up player is removed, which drops the count below PlayerCount until that player
        // reports again.
        if (this.waitingPlayers.Count < NetManager.Instance.PlayerCount) return;

		CheckPlayerTurnSync();
        if (ReadyToResume()) {
            Resume();
        } else {
            CatchUp();
        }
    }

    private void Resume() {
		// Clearing first starts the next round of reports empty.
		waitingPlayers.Clear();

        // The resume point is two turn durations past the current server time.
        long resumeTime = NetManager.ServerTime + turns.TurnDuration * 2;
        NetManager.Instance.LocalPlayer.BroadcastResume(resumeTime);
    }

	private void CatchUp() {
        List<WaitingPlayer> playersToCatchUp = GetCatchUpPlayers();

        // With A ready on turn 4 and B not ready on turn 5, only A is removed and sent a catch-up.
        foreach (WaitingPlayer waitingPlayer in playersToCatchUp) {
            this.waitingPlayers.Remove(waitingPlayer.Player.ID);
            NetManager.Instance.LocalPlayer.SendCatchUp(waitingPlayer.Player);
        }
	}
}
