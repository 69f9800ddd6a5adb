/*
 * Holds the match clips that Piece reads through MatchSounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class PieceMatchSounds : MonoBehaviour {

    public List<AudioClip> MatchSounds;

}
