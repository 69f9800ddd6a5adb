/*
 * Simulates one side of a dungeon fight. It holds a party with one active character at a time, a
 * match board whose loops and points feed that active character, potions, an optional AI and a
 * performance recorder, each added as a child simulator. The owning DungeonSimulator wires it up
 * through RegisterDungeon and RegisterOpponent, and characters and the board are attached through
 * RegisterCharacter and RegisterBoard. Update and tagging read Dungeon and Opponent without null
 * checks, so those registrations must happen before ticking. Each Update tags in another character
 * when the active one has died, or when a requested tag is no longer deferred. Character events
 * are re-raised as player-level events, and damage totals feed a damage-per-second figure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Proto;
using Service;
using Player = Service.Player;
using Content = Service.Content;

public class DungeonPlayerSimulator : Simulator, IComparable<DungeonPlayerSimulator>
{
    public delegate void PlayerEventHandler(DungeonPlayerSimulator player);
    public delegate void CharacterSkillEventHandler(SkillSimulator skill);
    public delegate void CharacterTaggedEventHandler(DungeonPlayerSimulator player, DungeonCharacterSimulator taggedIn, DungeonCharacterSimulator taggedOut);
    public delegate void SkillContainerEventHandler(SkillContainerState container);

    public event PlayerEventHandler CharacterAttackedEvent;
    public event PlayerEventHandler CharacterTagAttemptEvent;
    public event CharacterSkillEventHandler CharacterSkillBeginEvent;
    public event PlayerEventHandler TagPendingChangedEvent;
    public event CharacterTaggedEventHandler CharacterTaggedEvent;
    public event SkillContainerEventHandler SpellContainerFullEvent;

    /// <summary>
    /// Backing field for TagPending; writes go through the property so TagPendingChangedEvent
    /// fires.
    /// </summary>
    private bool tagPending;
    /// <summary>
    /// Running sum of positive generated damage, each amount rounded with Fixed.RoundToInt before
    /// adding; GetDamagePerSecond divides it by combat time.
    /// </summary>
    private int totalGeneratedDamage;

    /// <summary>
    /// Performance data comes from the dungeon record for an enemy and from the player's own data
    /// otherwise. Dungeon, Opponent, Board and characters are not set here; they come later through
    /// the Register methods.
    /// </summary>
    public DungeonPlayerSimulator(int randomSeed, DungeonPlayer data, Player playerData, Content content, bool isEnemy, bool pvp)
        : base(randomSeed)
    {
        Data = data;
        Potions = new Potions(playerData.Equipped, pvp);
        Characters = new List<DungeonCharacterSimulator>();
        IsEnemy = isEnemy;

        // True when any party member is a player-type character; InitializeAI gives an enemy an AI
        // only when this holds.
        HasPlayerCharacters = data.party.members.Any(m => m.character.type == Proto.Character.Type.PlayerCharacter);

        var performanceData = isEnemy ? data.performance : playerData.Data.performance;
        InitializePerformance(performanceData, content);
        InitializeAI(content);
    }

    public string PlayerId { get { return Data.playerId; } }
    public DungeonPlayer Data { get; private set; }
    public DungeonSimulator Dungeon { get; private set; }
    public List<DungeonCharacterSimulator> Characters { get; private set; }
    public DungeonCharacterSimulator ActiveCharacter { get; private set; }
    public BoardSimulator Board { get; private set; }
    public Potions Potions { get; private set; }
    public PlayerAISimulator AI { get; private set; }
    public DungeonPlayerSimulator Opponent { get; private set; }
    public PlayerPerformanceSimulator Performance { get; private set; }

    /// <summary>
    /// Largest single value passed to AddAppliedDamage; it starts at the default Fixed value.
    /// </summary>
    public Fixed HighestAppliedDamage { get; private set; }

    /// <summary>
    /// Skills are blocked while the active character is missing, dead, tagging or stunned, before
    /// combat starts, or when there is no opponent or the opponent's active character is dead.
    /// </summary>
    public bool CanUseSkills
    {
        get
        {
            if (ActiveCharacter == null || ActiveCharacter.IsDead)
            {
                return false;
            }

            if (!Dungeon.CombatStarted)
            {
                return false;
            }

            if (ActiveCharacter.IsTagging)
            {
                return false;
            }

            if (Opponent == null || Opponent.ActiveCharacter.IsDead)
            {
                return false;
            }

            if (ActiveCharacter.IsStunned)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Board input only needs a living active character; unlike skills it ignores combat start,
    /// stuns, tagging and the opponent.
    /// </summary>
    public bool CanUseBoard
    {
        get
        {
            return ActiveCharacter != null && !ActiveCharacter.IsDead;
        }
    }

    public bool AllCharactersDead
    {
        get
        {
            return Characters.All(c => !c.IsAlive);
        }
    }

    /// <summary>
    /// The event fires only on an actual change, so setting the same value twice raises it once.
    /// </summary>
    public bool TagPending
    {
        get { return tagPending; }

        set
        {
            if (tagPending != value)
            {
                tagPending = value;

                if (TagPendingChangedEvent != null)
                {
                    TagPendingChangedEvent(this);
                }
            }
        }
    }

    public bool IsTagging
    {
        get { return Characters.Any(c => c.IsTagging); }
    }

    public bool IsEnemy { get; private set; }
    public bool IsInCombat { get { return Dungeon.CombatStarted; } }
    public bool HasPlayerCharacters { get; private set; }

    /// <summary>
    /// The board keeps its own tick duration. It is read before the base call and restored
    /// afterwards, so changing the player's tick rate (for example from combat time scaling) leaves
    /// the board's unchanged. With no board yet, the saved 0 is never used.
    /// </summary>
    public override void SetTickDuration(int duration)
    {
        int originalBoardTickDuration = (Board == null) ? 0 : Board.TickDuration;

        base.SetTickDuration(duration);

        if (Board != null)
        {
            Board.SetTickDuration(originalBoardTickDuration);
        }
    }

    public override void Update()
    {
        base.Update();

        // if this player's character died but the opponent is using a skill, we need to wait until that
        // skill ends before tagging the character, otherwise the opponent's skill action will be
        // performed on this player's tagged in character
        if (ActiveCharacter.IsDead && !Opponent.ActiveCharacter.IsUsingSkill)
        {
            TagCharacter();
        }
        else if (TagPending && !ActiveCharacter.IsDead && !DeferTagging())
        {
            TagCharacter();
        }
    }

    /// <summary>
    /// Only a non-enemy player's performance is recorded, and only in PvP.
    /// </summary>
    public void StartCombat()
    {
        if (!IsEnemy && Dungeon.IsPvP)
        {
            Performance.StartRecording();
        }
    }

    public void EndCombat()
    {
        if (!IsEnemy && Dungeon.IsPvP)
        {
            Performance.StopRecording();
        }
    }

    public void RegisterDungeon(DungeonSimulator dungeon)
    {
        Dungeon = dungeon;
    }

    public void RegisterOpponent(DungeonPlayerSimulator opponent)
    {
        Opponent = opponent;
    }

    /// <summary>
    /// Clears the link only when the given player is the current opponent, so removing some other
    /// player leaves it intact.
    /// </summary>
    public void UnregisterOpponent(DungeonPlayerSimulator opponent)
    {
        if (Opponent == opponent)
        {
            Opponent = null;
        }
    }

    /// <summary>
    /// The first registered character becomes active. Later ones become tag candidates in
    /// registration order, which GetNextTagCharacter walks by index.
    /// </summary>
    public void RegisterCharacter(DungeonCharacterSimulator character)
    {
        Characters.Add(character);
        character.RegisterPlayer(this);

        character.AttackedEvent += OnCharacterAttacked;
        character.SkillBeginEvent += OnCharacterSkillBegin;
        character.SpellContainers.ContainerFullEvent += OnSpellContainerFull;

        AddChild(character);

        if (Characters.Count == 1)
        {
            ActiveCharacter = Characters[0];
        }
    }

    /// <summary>
    /// Board loops and points go to whichever character is active when they fire.
    /// </summary>
    public void RegisterBoard(BoardSimulator board)
    {
        Board = board;
        Board.LoopEvent += OnBoardLoop;
        Board.PointsEvent += OnBoardPoints;

        AddChild(board);
    }

    public void RegisterAI(PlayerAISimulator ai)
    {
        AI = ai;
        AddChild(ai);
    }

    /// <summary>
    /// Silently does nothing when there is no living active character.
    /// </summary>
    public void UseSkill(int skillItemId)
    {
        if (ActiveCharacter == null || ActiveCharacter.IsDead)
        {
            return;
        }

        ActiveCharacter.UseSkill(skillItemId);
    }

    public void UsePotion(int potionItemId)
    {
        if (ActiveCharacter == null || ActiveCharacter.IsDead)
        {
            return;
        }

        // Potions.States is indexed by potion item id. The potion yields a skill that the active
        // character begins at once; this method does not consult CanUseSkills.
        var potion = Potions.States[potionItemId];
        var skill = potion.Use(ActiveCharacter);
        ActiveCharacter.BeginSkill(skill);
    }

    /// <summary>
    /// Returns the first character in registration order that is not the given one, or null when
    /// there is none. With three or more characters, it returns the earliest other one.
    /// </summary>
    public DungeonCharacterSimulator GetPartner(DungeonCharacterSimulator character)
    {
        foreach (var c in Characters)
        {
            if (c != character)
            {
                return c;
            }
        }

        return null;
    }

    /// <summary>
    /// Checks run in a fixed order: tagging disabled by the game state, no possible partner,
    /// opponent wiped out, no living next character, then deferral. The active character is swapped
    /// only after all of them pass.
    /// </summary>
    public void TagCharacter()
    {
        // game state has tagging disabled
        if (Dungeon.GameState.DisableTagging)
        {
            if (CharacterTagAttemptEvent != null)
            {
                CharacterTagAttemptEvent(this);
            }

            TagPending = false;
            return;
        }

        // player only has one character or player characters are all dead
        if (Characters.Count <= 1 || AllCharactersDead)
        {
            TagPending = false;
            return;
        }

        // opponent characters are all dead; player wins
        if (Opponent.AllCharactersDead)
        {
            TagPending = false;
            return;
        }
            
        var tagOutCharacter = ActiveCharacter;
        var tagInCharacter = GetNextTagCharacter();

        // player character for tag in is already dead; this happens if player dies
        // in same tick as opponent's final blow
        if (tagInCharacter == null || tagInCharacter.IsDead)
        {
            // TagPending is left unchanged on this path, so a pending request survives to a later
            // Update.
            return;
        }

        // this player or opponent's character is using a skill, so defer tagging until skill
        // is complete
        if (DeferTagging())
        {
            // Marking the tag as pending lets Update retry it once DeferTagging turns false.
            TagPending = true;
            return;
        }

        TagPending = false;
        // ActiveCharacter is switched before TagOut and TagIn run, so those calls and the tagged
        // event already see the new active character.
        ActiveCharacter = tagInCharacter;

        tagOutCharacter.TagOut();
        tagInCharacter.TagIn();

        if (CharacterTaggedEvent != null)
        {
            CharacterTaggedEvent(this, tagInCharacter, tagOutCharacter);
        }
    }

    public void RespondToQTE(float result)
    {
        ActiveCharacter.RespondToQTE(result);
    }

    public void Match(MatchCommand command)
    {
        Board.Matcher.ExecuteCommand(command);
    }

    /// <summary>
    /// Ordinal comparison of player ids gives a culture-independent order. DungeonSimulator uses it
    /// for child order and for the checksum.
    /// </summary>
    public int CompareTo(DungeonPlayerSimulator other)
    {
        return String.Compare(Data.playerId, other.Data.playerId, StringComparison.Ordinal);
    }

    public void Revive()
    {
        foreach (var character in Characters)
        {
            character.Revive();
        }
    }

    public void CombatComplete()
    {
        foreach (var character in Characters)
        {
            character.CombatComplete();
        }

        if (AI != null)
        {
            AI.CombatComplete();
        }
    }

    /// <summary>
    /// Recipients picks the targets. Self adds the action to the active character, Partner to its
    /// partner, and Both to each. A partner-only action is dropped when there is no partner.
    /// </summary>
    public void AddDeferredAction(SkillActionDeferred action)
    {
        if (ActiveCharacter == null)
        {
            return;
        }

        var partner = ActiveCharacter.Partner;

        var activation = action.Recipients;
        var selfTrigger = activation == Proto.SkillAction.Activation.Self || activation == Proto.SkillAction.Activation.Both;
        var partnerTrigger = partner != null && (activation == Proto.SkillAction.Activation.Partner || activation == Proto.SkillAction.Activation.Both);

        if (selfTrigger)
        {
            ActiveCharacter.AddDeferredAction(action);
        }

        if (partnerTrigger)
        {
            partner.AddDeferredAction(action);
        }
    }

    /// <summary>
    /// Unlike AddDeferredAction, removal ignores recipients and always tries both the active
    /// character and its partner.
    /// </summary>
    public void RemoveDeferredActions(List<SkillActionDeferred> deferred)
    {
        if (ActiveCharacter == null)
        {
            return;
        }

        var partner = ActiveCharacter.Partner;

        ActiveCharacter.RemoveDeferredActions(deferred);

        if (partner != null)
        {
            partner.RemoveDeferredActions(deferred);
        }
    }

    public void AddGeneratedDamage(Fixed damage)
    {
        // Zero and negative amounts are ignored, so healing or empty hits do not lower the total.
        if (damage <= 0)
        {
            return;
        }

        totalGeneratedDamage += Fixed.RoundToInt(damage);
    }

    public void AddAppliedDamage(Fixed damage)
    {
        HighestAppliedDamage = Fixed.Max(HighestAppliedDamage, damage);
    }

    /// <summary>
    /// Dungeon.Time counts milliseconds of active combat, so 4500 damage over 30000 ms gives 4500 /
    /// 30 = 150. It returns 0 before any combat time has passed.
    /// </summary>
    public int GetDamagePerSecond()
    {
        double seconds = (double)Dungeon.Time / 1000d;

        if (seconds <= 0d)
        {
            return 0;
        }

        return (int)Math.Round((double)totalGeneratedDamage / seconds);
    }

    /// <summary>
    /// The loop count goes to whichever character is active at that moment.
    /// </summary>
    private void OnBoardLoop(PieceState originPiece, int count)
    {
        ActiveCharacter.AddBoardLoop(count);
    }

    private void OnBoardPoints(MatchState match, Dictionary<Element, int> points)
    {
        // The active character receives the number of elemental pieces in the match plus the
        // per-element points, and the match is also logged for performance.
        ActiveCharacter.AddBoardPoints(match.ElementalPieces.Count, points);

        if (Performance != null)
        {
            Performance.AddMatch(match);
        }
    }

    /// <summary>
    /// Attack details are not forwarded; listeners only learn which player was attacked.
    /// </summary>
    private void OnCharacterAttacked(AttackResult attackResult, Fixed damage, Element element, Proto.Skill.Type skillType)
    {
        if (CharacterAttackedEvent != null)
        {
            CharacterAttackedEvent(this);
        }
    }

    private void OnCharacterSkillBegin(SkillSimulator skill)
    {
        if (CharacterSkillBeginEvent != null)
        {
            CharacterSkillBeginEvent(skill);
        }
    }

    private void OnSpellContainerFull(SkillContainerState container)
    {
        if (SpellContainerFullEvent != null)
        {
            SpellContainerFullEvent(container);
        }
    }

    /// <summary>
    /// With no performance data an empty recorder is created, so Performance is non-null after
    /// construction. Each child gets its seed through GetRandomSeed.
    /// </summary>
    private void InitializePerformance(PlayerPerformance data, Content content)
    {
        Performance = data == null ? PlayerPerformanceSimulator.CreateEmpty(GetRandomSeed(), content) : new PlayerPerformanceSimulator(GetRandomSeed(), data, content);
        Performance.SetPlayerSimulator(this);

        AddChild(Performance);
    }

    /// <summary>
    /// Only enemies whose party holds player-type characters get an AI; every other player keeps AI
    /// null unless RegisterAI sets one.
    /// </summary>
    private void InitializeAI(Content content)
    {
        if (!IsEnemy || !HasPlayerCharacters)
        {
            return;
        }

        AI = new PlayerAISimulator(GetRandomSeed(), content);
        AI.SetPlayerSimulator(this);

        AddChild(AI);
    }

    /// <summary>
    /// A dead active character never defers. A living one defers while it is not idle, or while the
    /// opponent's active character is attacking.
    /// </summary>
    private bool DeferTagging()
    {
        return !ActiveCharacter.IsDead && (!ActiveCharacter.IsIdle || Opponent.ActiveCharacter.IsAttacking);
    }

    /// <summary>
    /// Walks forward from the active character's index, wrapping to 0, and returns the first living
    /// character other than the active one. With three characters and the active one at index 2, it
    /// checks 0, then 1, then 2, which is skipped. If the active character is not in the list,
    /// IndexOf gives -1 and the walk starts at 0.
    /// </summary>
    private DungeonCharacterSimulator GetNextTagCharacter()
    {
        int index = Characters.IndexOf(ActiveCharacter);
        int count = Characters.Count;

        for (int i = 0; i < count; i++)
        {
            index++;

            if (index >= count)
            {
                index = 0;
            }
      
            var character = Characters[index];

            if (!character.IsDead && character != ActiveCharacter)
            {
                return character;
            }
        }

        return null;
    }
}
