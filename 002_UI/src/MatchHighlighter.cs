/*
 * Shows a hint for an available match after the player has been idle. A board change or a
 * precompleting match clears the current hint and schedules a new one Delay seconds later in real
 * time. Update postpones the hint while a swipe has connectors. Otherwise it highlights a random
 * biggest possible match by chaining PieceConnector objects across its pieces.
 */
using System.Collections.Generic;
using Proto;
using UnityEngine;

public class MatchHighlighter : MonoBehaviour
{
    public Matcher Matcher { get { return BoardManager.Matcher; } }
    public BoardManager BoardManager;
    public bool Disabled;

    public List<PieceConnector> ConnectorPrefabs;
    public List<PieceConnector> Connectors = new List<PieceConnector>();

    public SwipeMatcher SwipeMatcher;

    public BoardLayoutSimulator Layout { get { return BoardManager.Layout.Simulator; } }
    public MatchRulesSimulator Rules { get { return BoardManager.Rules.Simulator; } }

    public float Delay = 3.0f;
    /// <summary>
    /// Real-time moment the hint is due; -1 means none is pending.
    /// </summary>
    float highlightTime = -1.0f;

    void Start()
    {
        if (BoardManager == null)
        {
            BoardManager = gameObject.GetComponent<BoardManager>();
        }

        if (SwipeMatcher == null)
        {
            SwipeMatcher = gameObject.GetComponent<SwipeMatcher>();
        }

        BoardManager.Simulator.BoardChangeEvent += OnBoardChange;
        BoardManager.Simulator.Matcher.MatchPrecompleteEvent += OnMatchPrecomplete;
    }

    void Update()
    {
        if (highlightTime == -1.0f)
        {
            return;
        }

        if (Time.realtimeSinceStartup > highlightTime)
        {
            // A swipe in progress pushes the hint back by another full Delay.
            if (SwipeMatcher.CurrentMatch.Connectors.Count > 0)
            {
                highlightTime = Time.realtimeSinceStartup + Delay;
                return;
            }

            HighlightMatch();
            // Reset so the hint is drawn once per scheduling instead of every frame.
            highlightTime = -1.0f;
        }
    }

    void OnMatchPrecomplete(MatchState state)
    {
        // Disabled only stops clearing and scheduling; a hint already pending still fires in
        // Update.
        if (Disabled)
        {
            return;
        }

        ClearHighlight();
        highlightTime = Time.realtimeSinceStartup + Delay;
    }

    void OnBoardChange()
    {
        if (Disabled)
        {
            return;
        }

        ClearHighlight();
        highlightTime = Time.realtimeSinceStartup + Delay;
    }

    void ClearHighlight()
    {
        for (int x = 0; x < Layout.Slots.Count; x++)
        {
            List<SlotState> row = Layout.Slots[x];
            for (int y = 0; y < row.Count; y++)
            {
                SlotState cell = row[y];
                // Empty slots have no piece to reset.
                if (cell.Piece == null)
                {
                    continue;
                }

                Piece piece = BoardManager.PieceDictionary[cell.Piece];

                piece.VisualState.MatchHighlight = false;
            }
        }

        foreach (var c in Connectors)
        {
            c.Destory();
        }

        Connectors.Clear();
    }

    void HighlightMatch()
    {
        var matches = FindMatches();

        if (matches.Count == 0)
        {
            return;
        }

        MatchSelectionType type = SelectMatchType();
        var filtered = FilterMatches(matches, type);

        if (filtered.Count == 0)
        {
            return;
        }

        var chosen = ChooseRandomMatch(filtered);

        var types = Rules.GetMatchTypes(chosen.Slots);

        for (int i = 0; i < chosen.Slots.Count; ++i)
        {
            Piece piece = BoardManager.PieceDictionary[chosen.Slots[i].Piece];
            // The element type at position i of the match selects which connector prefab is used.
            Proto.Element type2 = MatchType.ForIndex(types, i).Type;
            PieceConnector connectorPrefab = FindConnectorPrefab(type2);
            if (connectorPrefab == null)
            {
                // With no prefab for an element the loop stops, leaving the connectors already
                // made for earlier pieces in place.
                return;
            }

            if (Connectors.Count > 0)
            {
                var prevConnector = Connectors[Connectors.Count - 1];
                // Each connector ends at the next piece. For pieces A, B and C, A's connector gets
                // ToState B, B's gets C, and C's is created with no target.
                prevConnector.ToState = piece.State;
            }

            var connector = PieceConnector.Create(connectorPrefab, transform, piece.State, null, 0.2f, BoardManager);
            Connectors.Add(connector);
        }
    }

    MatchSelectionType SelectMatchType()
    {
        // Always Biggest for now, so hints show one of the largest matches.
        return MatchSelectionType.Biggest;
    }

    List<PossibleMatch> FilterMatches(List<PossibleMatch> matches, MatchSelectionType type)
    {
        return MatchUtil.FilterMatches(matches, type);
    }

    PossibleMatch ChooseRandomMatch(List<PossibleMatch> matches)
    {
        var index = Random.Range(0, matches.Count);
        return matches[index];
    }

    List<PossibleMatch> FindMatches()
    {
        return MatchUtil.FindMatches(Layout, Rules);
    }

    PieceConnector FindConnectorPrefab(Element type)
    {
        foreach (var connectorPrefab in ConnectorPrefabs)
        {
            if (connectorPrefab.Type == type)
            {
                return connectorPrefab;
            }
        }

        return null;
    }
}
