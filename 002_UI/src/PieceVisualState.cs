/*
 * Holds the display flags for one piece: match highlight, match index, special match, highlight
 * and fade. Each setter ignores a value equal to the current one and otherwise raises ChangeEvent,
 * so listeners hear only real changes. Setting Match also clears MatchTweenStarted and then raises
 * MatchEvent.
 */
using UnityEngine;

public class PieceVisualState
{
    public BoardManager Board;

    public delegate void ChangeHandler();
    public event ChangeHandler ChangeEvent;
    public event ChangeHandler MatchEvent;

    bool _matchHighlight;
    /// <summary>
    /// -1 means no match is assigned; IsMatchValid treats any value above -1 as a match.
    /// </summary>
    int _match = -1;
    bool _specialMatch;
    bool _highlight;

    public bool _fade = false;
    public bool MatchTweenStarted;

    public PieceVisualState() {}

    public SwipeMatcher Matcher
    {
        get
        {
            return Board.Matcher as SwipeMatcher;
        }
    }
    
    public bool IsMatchValid
    {
        get
        {
            // Board.Rules and Matcher are read only when Match is above -1; that path needs Board
            // set and its Matcher to be a SwipeMatcher.
            return Match > -1 && Board.Rules.IsComplete(Matcher.CurrentMatch.Match);
        }
    }

    public bool MatchHighlight
    {
        get
        {
            return _matchHighlight;
        }
        set
        {
            if (_matchHighlight == value)
                return;
            _matchHighlight = value;
            DispatchChange();
        }
    }

    public int Match
    {
        get
        {
            return _match;
        }
        set
        {
            if (_match == value)
                return;
            _match = value;
            // Each new match value clears MatchTweenStarted; ChangeEvent fires before MatchEvent.
            MatchTweenStarted = false;
            DispatchChange();
            if (MatchEvent != null)
                MatchEvent();
        }
    }

    public bool SpecialMatch
    {
        get 
        {
            return _specialMatch;
        }
        set
        {
            if (_specialMatch == value)
                return;
            _specialMatch = value;
            DispatchChange();
        }
    }

    public bool Highlight
    {
        get
        {
            return _highlight;
        }
        set
        {
            if (value == _highlight)
                return;
            _highlight = value;
            DispatchChange();
        }
    }

    public bool Fade
    {
        get
        {
            return _fade;
        }
        set
        {
            if (value == _fade)
                return;
            _fade = value;
            DispatchChange();
        }
    }

    void DispatchChange()
    {
        if (ChangeEvent != null)
            ChangeEvent();
    }
}
