using System.Collections.Generic;
using Proto;
using Service;
using Content = Service.Content;

/// <summary>
/// Plays an enemy party of player characters (another player's heroes), which has no board: it
/// makes the matches that player's recorded performance (DungeonPlayerSimulator.Performance) says
/// they would make, at the times it says, and gives their points to the active character as a board
/// would (spell points and a melee strike; a loop also adds defence). A spell whose container is
/// full is cast after a short reaction time. All draws come from this simulator's seeded random,
/// so every client plays the same opponent.
/// </summary>
public class PlayerAISimulator : Simulator
{
	/// <summary>
	/// The elements a match can be made of, as on the board (Air, the defence piece, gives no
	/// spell points).
	/// </summary>
	private static readonly Element[] MatchElements = { Element.Fire, Element.Metal, Element.Nature, Element.Light, Element.Water };

	/// <summary>
	/// Milliseconds between a spell container filling and the AI casting it.
	/// </summary>
	public const int MinReactionTime = 1000;
	public const int MaxReactionTime = 3000;

	private DungeonPlayerSimulator player;

	private int currentTime;
	private MatchSample nextMatch;
	private int nextMatchTime = -1;
	private MatchSample nextSpecial;
	private int nextSpecialTime = -1;
	private int nextSkillTime = -1;

	/// <summary>
	/// The content holds the base match distributions the performance falls back on; the AI reads
	/// them through the player's Performance.
	/// </summary>
	public PlayerAISimulator(int randomSeed, Content content)
		: base(randomSeed)
	{
	}

	public void SetPlayerSimulator(DungeonPlayerSimulator player)
	{
		this.player = player;
	}

	/// <summary>
	/// Time and schedules restart with each combat.
	/// </summary>
	public void CombatComplete()
	{
		currentTime = 0;
		nextMatch = null;
		nextMatchTime = -1;
		nextSpecial = null;
		nextSpecialTime = -1;
		nextSkillTime = -1;
	}

	public override void Update()
	{
		base.Update();

		if (player == null || player.Dungeon == null || !player.Dungeon.CombatActive)
		{
			return;
		}

		var character = player.ActiveCharacter;
		if (character == null || character.IsDead || character.IsTagging || player.Opponent == null
			|| player.Opponent.ActiveCharacter == null || player.Opponent.ActiveCharacter.IsDead)
		{
			return;
		}

		// The clock runs only while the AI could play, like the recorded player's match time.
		currentTime += tickDuration;

		UpdateMatches(character);
		UpdateSpecials(character);
		UpdateSkills(character);
	}

	private void UpdateMatches(DungeonCharacterSimulator character)
	{
		if (nextMatchTime < 0)
		{
			nextMatch = player.Performance.GetMatchSample();
			nextMatchTime = currentTime + System.Math.Max(nextMatch.MatchTime, tickDuration);
		}

		if (currentTime < nextMatchTime)
		{
			return;
		}

		PerformMatch(character, nextMatch.MatchLength, nextMatch.MatchType == MatchSample.Type.Loop);
		nextMatchTime = -1;
	}

	/// <summary>
	/// Specials keep their own clock, as they are recorded: each one clears extra pieces.
	/// </summary>
	private void UpdateSpecials(DungeonCharacterSimulator character)
	{
		if (nextSpecialTime < 0)
		{
			nextSpecial = player.Performance.GetSpecialSample();
			// A player who never made a special makes none.
			if (nextSpecial.MatchLength <= 0 || nextSpecial.MatchTime <= 0)
			{
				return;
			}
			nextSpecialTime = currentTime + nextSpecial.MatchTime;
		}

		if (currentTime < nextSpecialTime)
		{
			return;
		}

		PerformMatch(character, nextSpecial.MatchLength, false);
		nextSpecialTime = -1;
	}

	private void PerformMatch(DungeonCharacterSimulator character, int length, bool loop)
	{
		if (length <= 0)
		{
			return;
		}

		var element = MatchElements[random.Range(0, MatchElements.Length)];
		var points = new Dictionary<Element, int>();
		points[element] = length;

		if (loop)
		{
			character.AddBoardLoop(length);
		}
		character.AddBoardPoints(length, points);
	}

	private void UpdateSkills(DungeonCharacterSimulator character)
	{
		if (!player.CanUseSkills || character.IsUsingSkill)
		{
			return;
		}

		var full = new List<SkillContainerState>();
		foreach (var container in character.SpellContainers.GetAll())
		{
			if (container.Full && container.Enabled)
			{
				full.Add(container);
			}
		}

		if (full.Count == 0)
		{
			nextSkillTime = -1;
			return;
		}

		if (nextSkillTime < 0)
		{
			nextSkillTime = currentTime + random.RangeInclusive(MinReactionTime, MaxReactionTime);
		}

		if (currentTime < nextSkillTime)
		{
			return;
		}

		var skill = full[random.Range(0, full.Count)];
		player.UseSkill(skill.Model.ItemId);
		nextSkillTime = -1;
	}
}
