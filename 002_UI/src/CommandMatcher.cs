/*
 * Concrete matcher that, after the base Awake has resolved BoardManager, fills any unassigned
 * MatchRules, SpecialController and BoardLayout from components on the same GameObject.
 */
using UnityEngine;

public class CommandMatcher : Matcher
{
    public MatchRules Rules;
    public SpecialController SpecialController;
    public BoardLayout Layout;

    protected override void Awake()
    {
        base.Awake();
        if (Rules == null)
        {
            Rules = gameObject.GetComponent<MatchRules>();
        }

        if (SpecialController == null)
        {
            SpecialController = gameObject.GetComponent<SpecialController>();
        }

        if (Layout == null)
        {
            Layout = gameObject.GetComponent<BoardLayout>();
        }
    }
}
