/*
 * Keyboard debug shortcuts and combat helpers. ProcessVideoControls maps function keys to
 * time-scale changes and M to a music toggle. The combat helpers read both sides' active
 * characters from DungeonManager, build a Hit AttackResult from the attacker and defender
 * simulators, and apply it to the defender with no element and no skill type. Tag queues a command
 * into the turn simulator, and FillSpells adds points to the left player's skills.
 */
using Dungeons;
using Proto;
using Skills;
using UI;
using UnityEngine;
using DungeonPlayer = Dungeons.DungeonPlayer;
using Skill = Proto.Skill;

public class DebugInput : MonoBehaviour {
	private void ProcessVideoControls() {
        // The else-if chain handles at most one key per call. F9 to F12 select time scales 0.05,
        // 0.5, 0.75 and 1.0, and each passes the same second and third arguments.
        if (Input.GetKeyUp(KeyCode.F9)) Singleton<TimeManager>.Instance.SetTimeScale(0.05f, 1.0f, true);
        else if (Input.GetKeyUp(KeyCode.F10)) Singleton<TimeManager>.Instance.SetTimeScale(0.5f, 1.0f, true);
        else if (Input.GetKeyUp(KeyCode.F11)) Singleton<TimeManager>.Instance.SetTimeScale(0.75f, 1.0f, true);
        else if (Input.GetKeyUp(KeyCode.F12)) Singleton<TimeManager>.Instance.SetTimeScale(1.0f, 1.0f, true);
		else if (Input.GetKeyUp(KeyCode.M)) {
			// Reads the stored music flag and writes back its negation, so each release of M flips
			// it.
			bool isMusicOn = PersistentSingleton<SettingsManager>.Instance.Settings.Music;
			PersistentSingleton<SettingsManager>.Instance.Settings.Music = !isMusicOn;
		}
    }
    /// <summary>
    /// The left side attacks the right side's active character with a fixed amount of 10000000.
    /// Lose below is the same with the sides swapped. Both return early outside combat.
    /// </summary>
    private void Win() {
        if (!Singleton<DungeonManager>.Instance.InCombat) return;
        DungeonCharacterSimulator attackingSim = Singleton<DungeonManager>.Instance.LeftPlayer.ActiveCharacter.Simulator;
        DungeonCharacterSimulator defendingSim = Singleton<DungeonManager>.Instance.RightPlayer.ActiveCharacter.Simulator;
        AttackResult result = new AttackResult(AttackResultType.Hit, false, attackingSim, defendingSim);
        defendingSim.ApplyAttack(result, (Fixed)10000000, Element.NONE, Skill.Type.NONE);
    }
    private void Lose()
    {
        if (!Singleton<DungeonManager>.Instance.InCombat) return;
        DungeonCharacterSimulator attackingSim = Singleton<DungeonManager>.Instance.RightPlayer.ActiveCharacter.Simulator;
        DungeonCharacterSimulator defendingSim = Singleton<DungeonManager>.Instance.LeftPlayer.ActiveCharacter.Simulator;
        AttackResult result = new AttackResult(AttackResultType.Hit, false, attackingSim, defendingSim);
        defendingSim.ApplyAttack(result, (Fixed)10000000, Element.NONE, Skill.Type.NONE);
    }

    private void HurtSelf()
    {
        if (!Singleton<DungeonManager>.Instance.InCombat) return;
        DungeonCharacterSimulator attackingSim = Singleton<DungeonManager>.Instance.RightPlayer.ActiveCharacter.Simulator;
        DungeonCharacterSimulator defendingSim = Singleton<DungeonManager>.Instance.LeftPlayer.ActiveCharacter.Simulator;
        AttackResult result = new AttackResult(AttackResultType.Hit, false, attackingSim, defendingSim);
        // The amount is a tenth of the defender's Hp plus its Armor. With Hp 500 and Armor 20, the
        // call passes 70.
        defendingSim.ApplyAttack(result, defendingSim.Model.Hp / 10 + defendingSim.Model.Armor, Element.NONE, Skill.Type.NONE);
    }
    private void HurtEnemy()
    {
        if (!Singleton<DungeonManager>.Instance.InCombat) return;
        DungeonCharacterSimulator attackingSim = Singleton<DungeonManager>.Instance.LeftPlayer.ActiveCharacter.Simulator;
        DungeonCharacterSimulator defendingSim = Singleton<DungeonManager>.Instance.RightPlayer.ActiveCharacter.Simulator;
        AttackResult result = new AttackResult(AttackResultType.Hit, false, attackingSim, defendingSim);
        defendingSim.ApplyAttack(result, defendingSim.Model.Hp / 10 + defendingSim.Model.Armor, Element.NONE, Skill.Type.NONE);
    }
    private void Tag()
    {
        if (!Singleton<DungeonManager>.Instance.InCombat) return;
        // Besides the combat check, nothing is queued while the UI is paused. The command goes
        // under the left player's id.
        if (Singleton<UIController>.Instance.IsPaused) return;
        TagCommand tagCommand = new TagCommand();
        string playerId = Singleton<DungeonManager>.Instance.LeftPlayer.Simulator.PlayerId;
        Singleton<DungeonManager>.Instance.Simulator.Turns.AddCommand(playerId, tagCommand);
    }
    private void FillSpells()
    {
        DungeonPlayer player = Singleton<DungeonManager>.Instance.LeftPlayer;
        EquippedSkills skills = player.ActiveCharacter.Skills;

        // There is no combat check here. Every skill container of the left player's active
        // character gets 100 points.
        foreach (SkillContainer container in skills.Containers) {
            container.State.AddPoints(100);
        }
    }

    private void Update() {
    }
}
