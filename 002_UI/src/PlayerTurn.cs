/*
 * Holds one player's part of a turn: ping, lag, server time, a game-state checksum and an ordered
 * list of commands. All values live in a Proto.PlayerTurn, while a second list keeps the typed
 * Command wrappers, and AddCommand appends to both. Serialize writes only the proto; Deserialize
 * replaces it and rebuilds the wrappers through CommandFactory. Execute gives each command this
 * turn's index and hands it to TurnsSimulator.DispatchCommand in insertion order.
 */
using System.IO;
using System.Collections.Generic;

public class PlayerTurn
{
    public int TurnIndex { get { return Data.turnIndex; } set { Data.turnIndex = value; } }
    public string PlayerId { get { return Data.playerId; } set { Data.playerId = value; } }
    public int PlayerPing { get { return Data.playerPing; } set { Data.playerPing = value; } }
    public string GameStateChecksum { get { return Data.gameStateChecksum; } set { Data.gameStateChecksum = value; } }
    public long ServerTime { get { return Data.serverTime; } set { Data.serverTime = value; } }
    public int HistoricTimeLag { get { return Data.historicalTimeLag; } set { Data.historicalTimeLag = value; } }
    public int PlayerFramerateLag { get { return Data.playerFramerateLag; } set { Data.playerFramerateLag = value; } }
    public Proto.PlayerTurn Data { get; private set; }



    /// <summary>
    /// Typed wrappers whose Data objects are the same proto objects held in Data.commands.
    /// </summary>
    private readonly List<Command> commands;

    private static readonly ProtoSerializer protoSerializer = new ProtoSerializer();

    public PlayerTurn()
    {
        Data = new Proto.PlayerTurn();

        commands = new List<Command>();
    }

    public PlayerTurn(string playerId, int playerPing, string gameStateChecksum, long serverTime, int playerFramerateLag, int historicalTimeLag) : this()
    {
        PlayerId = playerId;
        PlayerPing = playerPing;
        GameStateChecksum = gameStateChecksum;
        ServerTime = serverTime;
        PlayerFramerateLag = playerFramerateLag;
        HistoricTimeLag = historicalTimeLag;
    }

    public void SetTurnIndex(int turnIndex)
    {
        TurnIndex = turnIndex;
    }

    public void AddCommand(Command command)
    {
        Data.commands.Add(command.Data);
        commands.Add(command);
    }

    public void Execute(TurnsSimulator turns) 
    {
        for (int i = 0, count = commands.Count; i < count; ++i)
        {
            var command = commands[i];
            // Commands take the turn index current at execution time, so a SetTurnIndex call made
            // after AddCommand still reaches them.
            command.TurnIndex = TurnIndex;
			turns.DispatchCommand(PlayerId, command);
        }
    }

    // Sets any match commands in this player turn as complete.
    public void SetComplete()
    {
		foreach (Command c in commands)
		{
            if (c.Data.type == Proto.SimulationCommand.Type.Match)
			{
				// Besides the type check, the as-cast skips any wrapper carrying the Match type
				// that is not a MatchCommand.
				MatchCommand mc = c as MatchCommand;
                if (mc != null)
                {
                    mc.Complete = true;
                }
			}
		}
    }

    public byte[] Serialize()
    {
        using (var memStream = new MemoryStream())
        {
            protoSerializer.Serialize(memStream, Data);
            return memStream.ToArray();
        }
    }

    public void Deserialize(byte[] bytes)
    {
        // The deserialized proto replaces Data entirely, so wrappers added before this call are
        // discarded.
        Data = protoSerializer.Deserialize(new MemoryStream(bytes), null, typeof(Proto.PlayerTurn)) as Proto.PlayerTurn;

        commands.Clear();
        for (int i = 0; i < Data.commands.Count; ++i)
        {
            var protoCommand = Data.commands[i];
            if (protoCommand == null)
            {
                continue;
            }
            // Null entries and types the factory does not know are skipped, so the wrapper list
            // can be shorter than Data.commands.
            var command = CommandFactory.CreateCommand(protoCommand.type);
            if (command == null)
            {
                continue;
            }
            command.Data = protoCommand;
            commands.Add(command);
        }
    }
}
