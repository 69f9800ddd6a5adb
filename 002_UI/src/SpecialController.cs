using UnityEngine;
using System.Collections.Generic;

using Proto;

#if !TEST
public class SpecialController : MonoBehaviour
{
    public BoardManager Board;
    public BoardLayout Layout;
    
    public SpecialSimulator Simulator
    {
        get
        {
            return Board.Simulator.Specials;
        }
    }

    public Matcher Matcher
    {
        get
        {
            return Board.Matcher;
        }
    }

    void Awake()
    {
        if (Board == null)
            Board = gameObject.GetComponent<BoardManager>();

        if (Layout == null)
            Layout = gameObject.GetComponent<BoardLayout>();
    }

    public List<Piece> ActivateSpecial(Piece piece, List<Piece> specials, List<Piece> excludePieces, Piece triggeringPiece, Element? matchType)
    {
        PieceState triggeringState = null;

        if (triggeringPiece != null)
            triggeringState = triggeringPiece.State; 

        var result = Simulator.ActivateSpecial(piece.State, ToPieceStates(specials), ToPieceStates(excludePieces), triggeringState, matchType);

        return FromPieceStates(result.Destroy);
    }

    private List<PieceState> ToPieceStates(List<Piece> list)
    {
        List<PieceState> results = new List<PieceState>();
        foreach (Piece piece in list)
        {
            results.Add(piece.State);
        }
        return results;
    }
    private List<Piece> FromPieceStates(List<PieceState> list)
    {
        List<Piece> results = new List<Piece>();
        foreach (PieceState state in list)
        {
            results.Add(Board.PieceDictionary[state]);
        }
        return results;
    }
}
#endif
