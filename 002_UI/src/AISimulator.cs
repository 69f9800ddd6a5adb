/*
 * Holds an AI's matcher and skill user and exposes them as properties; Inject stores both and
 * registers each as a child simulator.
 */
using Proto;

public class AISimulator : Simulator
{
    public AISimulator(int randomSeed)
        : base(randomSeed)
    {

    }

    public AISkillUserSimulator SkillUser { get; private set; }
    public AIMatcherSimulator Matcher { get; private set; }

    public void Inject(AIMatcherSimulator matcher, AISkillUserSimulator skillUser)
    {
        this.Matcher = matcher;
        this.SkillUser = skillUser;

        AddChild(matcher);
        AddChild(skillUser);
    }
}
