/*
 * Wraps one skill action of a dungeon character as a set of bindable properties for the UI: name,
 * icon, color, a normalized remaining time, a deferred flag, a selected flag and an info text. One
 * constructor takes an action that is already running and the other takes a deferred action that
 * is waiting to trigger; the other action field stays null, and that nullness decides how
 * UpdateInfo and CleanUp behave. For a running action the context subscribes to the simulator's
 * time events, so TimeRemaining follows it until CleanUp detaches the handler. The info text is
 * built only when Select is called. It lists every action the character currently holds for the
 * same skill item, using localized format keys chosen by action kind, type and modifier.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Proto;
using EZData;
using Skills;
using Skill = Proto.Skill;
using SkillAction = Proto.SkillAction;
using Color = UnityEngine.Color;

namespace UI
{
    /// <summary>
    /// UI context for a single skill action; a view binds to the Property objects and calls Select
    /// when the player picks the action.
    /// </summary>
    public class SkillActionContext : Context
    {
        /// <summary>
        /// Key prefix for numeric array constants in the content; the potion's item id is appended
        /// to form the full key.
        /// </summary>
        private const string PotionColorPrefix = "POTION_COLOR_";

        /// <summary>
        /// Set only by the running-action constructor; null for a deferred context.
        /// </summary>
        private readonly SkillActionSimulator activeAction;
        /// <summary>
        /// Set only by the deferred constructor; null for a running context.
        /// </summary>
        private readonly SkillActionDeferred deferredAction;
        /// <summary>
        /// Source of the character's other current actions, read each time the info text is built.
        /// </summary>
        private readonly DungeonCharacterSimulator character;

        /// <summary>
        /// Backing Property objects are created once and never replaced, so bindings made against
        /// the *Property getters stay valid for the context's lifetime.
        /// </summary>
        private readonly Property<string> _privateNameProperty = new Property<string>();
        private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
        private readonly Property<string> _privateInfoProperty = new Property<string>();
        private readonly Property<Color> _privateColorProperty = new Property<Color>();
        private readonly Property<float> _privateTimeRemainingProperty = new Property<float>();
        private readonly Property<bool> _privateDeferredProperty = new Property<bool>();
        private readonly Property<bool> _privateSelectedProperty = new Property<bool>();

        public delegate void SkillActionContextEvent(SkillActionContext context);
        /// <summary>
        /// Raised by Select after Selected and Info have been updated, with this context as the
        /// argument.
        /// </summary>
        public event SkillActionContextEvent SelectedEvent;

        /// <summary>
        /// Looks up the SkillItem through the action model's phase and skill to the item id, fills
        /// name, icon and color, and starts TimeRemaining at the simulator's current normalized
        /// value.
        /// </summary>
        public SkillActionContext(SkillActionSimulator activeAction, DungeonCharacterSimulator character)
        {
            this.activeAction = activeAction;
            this.character = character;

            int id = activeAction.Model.PhaseModel.SkillModel.ItemId;
            SkillItem skillItem = SkillManager.Instance.GetSkillItem(id);

            SetProperties(skillItem);
            TimeRemaining = activeAction.NormalizedTimeRemaining;
            // This subscription lets the simulator keep a reference to this context; CleanUp must
            // be called before the context is discarded, or updates keep reaching it.
            activeAction.TimeRemainingChangedEvent += OnTimeRemainingChanged;
        }

        /// <summary>
        /// A deferred action has not started, so TimeRemaining is fixed at 1.0 and no event is
        /// hooked; CleanUp has nothing to undo for this case.
        /// </summary>
        public SkillActionContext(SkillActionDeferred deferredAction, DungeonCharacterSimulator character)
        {
            this.deferredAction = deferredAction;
            this.character = character;

            int id = deferredAction.Model.PhaseModel.SkillModel.ItemId;
            SkillItem skillItem = SkillManager.Instance.GetSkillItem(id);

            SetProperties(skillItem);
            TimeRemaining = 1.0f;
            Deferred = true;
        }

        /// <summary>
        /// Each value below is exposed twice: a Property getter for binding and a plain wrapper
        /// that reads and writes through GetValue and SetValue.
        /// </summary>
        public Property<string> NameProperty
        {
            get { return _privateNameProperty; }
        }

        public string Name
        {
            get { return NameProperty.GetValue(); }
            set { NameProperty.SetValue(value); }
        }

        public Property<Texture2D> IconProperty
        {
            get { return _privateIconProperty; }
        }

        public Texture2D Icon
        {
            get { return IconProperty.GetValue(); }
            set { IconProperty.SetValue(value); }
        }

        public Property<string> InfoProperty
        {
            get { return _privateInfoProperty; }
        }

        public string Info
        {
            get { return InfoProperty.GetValue(); }
            set { InfoProperty.SetValue(value); }
        }

        public Property<Color> ColorProperty
        {
            get { return _privateColorProperty; }
        }

        public Color Color
        {
            get { return ColorProperty.GetValue(); }
            set { ColorProperty.SetValue(value); }
        }

        /// <summary>
        /// Holds the simulator's NormalizedTimeRemaining for running actions and 1.0 for deferred
        /// ones.
        /// </summary>
        public Property<float> TimeRemainingProperty
        {
            get { return _privateTimeRemainingProperty; }
        }

        public float TimeRemaining
        {
            get { return TimeRemainingProperty.GetValue(); }
            set { TimeRemainingProperty.SetValue(value); }
        }

        public Property<bool> DeferredProperty
        {
            get { return _privateDeferredProperty; }
        }

        /// <summary>
        /// True only when the deferred constructor was used; nothing in this class changes it
        /// afterwards.
        /// </summary>
        public bool Deferred
        {
            get { return DeferredProperty.GetValue(); }
            set { DeferredProperty.SetValue(value); }
        }

        public Property<bool> SelectedProperty
        {
            get { return _privateSelectedProperty; }
        }

        /// <summary>
        /// Select only ever sets this to true; clearing it is left to callers through this setter.
        /// </summary>
        public bool Selected
        {
            get { return SelectedProperty.GetValue(); }
            set { SelectedProperty.SetValue(value); }
        }

        /// <summary>
        /// Detaches the time handler from a running action; for a deferred context activeAction is
        /// null and the call does nothing.
        /// </summary>
        public void CleanUp()
        {
            if (activeAction != null)
            {
                activeAction.TimeRemainingChangedEvent -= OnTimeRemainingChanged;
            }
        }

        /// <summary>
        /// The guard returns early only when both action fields are null, which can happen only if
        /// a constructor received a null action. Selected is set before the info is built and
        /// before the event fires, so handlers see both already updated.
        /// </summary>
        public void Select()
        {
            if (activeAction == null && deferredAction == null)
            {
                return;
            }

            Selected = true;

            UpdateInfo();

            if (SelectedEvent != null)
            {
                SelectedEvent(this);
            }
        }

        /// <summary>
        /// Copies the simulator's normalized value on each change, so the bound time display
        /// follows the running action.
        /// </summary>
        private void OnTimeRemainingChanged(SkillActionSimulator skillAction)
        {
            this.TimeRemaining = skillAction.NormalizedTimeRemaining;
        }

        /// <summary>
        /// The deferred field is checked first; each constructor sets only one field, so the order
        /// matters only if both were somehow set.
        /// </summary>
        private void UpdateInfo()
        {
            if (deferredAction != null)
            {
                Info = GetDeferredInfo();
            }
            else if (activeAction != null)
            {
                Info = GetActiveInfo();
            }
            else
            {
                Info = string.Empty;
            }
        }

        /// <summary>
        /// Chooses a heading from the activation kind (own, partner or party melee or spell). Any
        /// other activation gives an empty heading, so the text then starts with the newline added
        /// below. The list under it covers all of the character's deferred actions for the same
        /// skill item.
        /// </summary>
        private string GetDeferredInfo()
        {
            string info = deferredAction.Activation == SkillAction.Activation.ACTIVATION_MELEE_SENDER ?
                Localization.Get("SkillActionInfoNextMelee") :
                deferredAction.Activation == SkillAction.Activation.ACTIVATION_MELEE_RECEIVER ?
                Localization.Get("SkillActionInfoNextPartnerMelee") :
                deferredAction.Activation == SkillAction.Activation.ACTIVATION_MELEE_SECTOR ?
                Localization.Get("SkillActionInfoNextPartyMelee") :
                deferredAction.Activation == SkillAction.Activation.ACTIVATION_SPELL_SENDER ?
                Localization.Get("SkillActionInfoNextSpell") :
                deferredAction.Activation == SkillAction.Activation.ACTIVATION_SPELL_RECEIVER ?
                Localization.Get("SkillActionInfoNextPartnerSpell") :
                deferredAction.Activation == SkillAction.Activation.ACTIVATION_SPELL_SECTOR ?
                Localization.Get("SkillActionInfoNextPartySpell") : string.Empty;

            info += "\n" + GetActionsInfo(GetDeferredActionModels(deferredAction.Phase.Skill.Model.ItemId));

            return info;
        }

        /// <summary>
        /// Puts the time line first and the action list after it; when GetTimeInfo returns empty
        /// the text starts with a bare newline.
        /// </summary>
        private string GetActiveInfo()
        {
            string info = GetTimeInfo() + "\n";

            info += GetActionsInfo(GetActiveActionModels(activeAction.Model.PhaseModel.SkillModel.ItemId));

            return info;
        }

        /// <summary>
        /// Treats TimeRemaining and Duration as milliseconds and rounds both up to whole seconds.
        /// For example, 2500 remaining of 10000 gives 3 and 10, and a 1 ms duration still shows as
        /// 1. The time line is dropped only when the rounded total is zero or below.
        /// </summary>
        private string GetTimeInfo()
        {
            int remainingTime = Mathf.CeilToInt(activeAction.TimeRemaining / 1000.0f);
            int totalTime = Mathf.CeilToInt(activeAction.Duration / 1000.0f);

            if (totalTime <= 0)
            {
                return string.Empty;
            }

            return Localization.Format("SkillActionInfoTimeFormat", remainingTime, totalTime);
        }

        /// <summary>
        /// Joins the text of each model, skipping models that yield null. The separator is left out
        /// only after an element equal to models.Last(), so a trailing newline remains when the
        /// last model itself yields null. If the last model object also appears earlier in the
        /// list, no newline follows that earlier entry either.
        /// </summary>
        private string GetActionsInfo(List<SkillActionModel> models)
        {
            string info = string.Empty;

            foreach (SkillActionModel model in models)
            {
                string modelInfo = GetActionInfo(model);

                if (modelInfo == null)
                {
                    continue;
                }

                info += modelInfo;

                if (model != models.Last())
                {
                    info += "\n";
                }
            }

            return info;
        }

        /// <summary>
        /// Dispatches on the model's runtime type; any other subclass returns null and is skipped
        /// by GetActionsInfo.
        /// </summary>
        private string GetActionInfo(SkillActionModel model)
        {
            if (model is SkillActionInstantModel)
            {
                return GetInstantActionInfo(model as SkillActionInstantModel);
            }
        
            if (model is SkillActionRepeatedModel)
            {
                return GetRepeatedActionInfo(model as SkillActionRepeatedModel);
            }
        
            if (model is SkillActionStatusModel)
            {
                return GetStatusActionInfo(model as SkillActionStatusModel);
            }
        
            return null;
        }

        /// <summary>
        /// A divisor of 1 shows the value unscaled. A zero value hides the line for every type,
        /// including debuff removal, whose text does not use the value.
        /// </summary>
        private string GetInstantActionInfo(SkillActionInstantModel model)
        {
            string valueInfo = GetValueInfo(model.Value, (Fixed)1);

            if (valueInfo == null)
            {
                return null;
            }

            // Types not listed here return null, so that action adds nothing to the info text.
            switch (model.InstantData.type)
            {
            case SkillActionInstant.Type.TYPE_DAMAGE:
                return Localization.Format("SkillActionInfoInstantDamageFormat", valueInfo);
            case SkillActionInstant.Type.TYPE_DEFENSE:
                return Localization.Format("SkillActionInfoInstantDefenseFormat", valueInfo);
            case SkillActionInstant.Type.TYPE_DEFENSE_PERCENT:
                return Localization.Format("SkillActionInfoInstantDefensePercentFormat", valueInfo);
            case SkillActionInstant.Type.TYPE_HEAL:
                return Localization.Format("SkillActionInfoInstantHealFormat", valueInfo);
            case SkillActionInstant.Type.TYPE_HEAL_PERCENT:
                return Localization.Format("SkillActionInfoInstantHealPercentFormat", valueInfo);
            case SkillActionInstant.Type.TYPE_MELEE_DAMAGE:
                return Localization.Format("SkillActionInfoInstantMeleeDamageFormat", valueInfo);
            case SkillActionInstant.Type.TYPE_REMOVE_DEBUFF:
                return Localization.Get("SkillActionInfoInstantRemoveDebuffs");
            }

            return null;
        }

        /// <summary>
        /// Divides the value by the interval's maximum over 1000, which turns an amount per
        /// interval in milliseconds into an amount per second. For example, a value of 50 with a
        /// maximum interval of 2000 gives a divisor of 2 and shows 25.
        /// </summary>
        private string GetRepeatedActionInfo(SkillActionRepeatedModel model)
        {
            string valueInfo = GetValueInfo(model.Value, model.Interval.Range.Max / 1000);

            if (valueInfo == null)
            {
                return null;
            }

            switch (model.RepeatedData.type)
            {
            case SkillActionRepeated.Type.TYPE_DAMAGE:
                return Localization.Format("SkillActionInfoRepeatedDamageFormat", valueInfo);
            case SkillActionRepeated.Type.TYPE_DEFENSE:
                return Localization.Format("SkillActionInfoRepeatedDefenseFormat", valueInfo);
            case SkillActionRepeated.Type.TYPE_DEFENSE_PERCENT:
                return Localization.Format("SkillActionInfoRepeatedDefensePercentFormat", valueInfo);
            case SkillActionRepeated.Type.TYPE_HEAL:
                return Localization.Format("SkillActionInfoRepeatedHealFormat", valueInfo);
            case SkillActionRepeated.Type.TYPE_HEAL_PERCENT:
                return Localization.Format("SkillActionInfoRepeatedHealPercentFormat", valueInfo);
            case SkillActionRepeated.Type.TYPE_MELEE_DAMAGE:
                return Localization.Format("SkillActionInfoRepeatedMeleeDamageFormat", valueInfo);
            }

            return null;
        }

        /// <summary>
        /// The value is formatted unscaled. Most types pass through GetModifiedStatusActionInfo, so
        /// the modifier picks the wording variant.
        /// </summary>
        private string GetStatusActionInfo(SkillActionStatusModel model)
        {
            string valueInfo = GetValueInfo(model.Value, (Fixed)1);

            if (valueInfo == null)
            {
                return null;
            }

            switch (model.StatusData.type)
            {
            case SkillActionStatus.Type.TYPE_ARMOR:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusArmorFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_DAMAGE:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusDamageFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_REGENERATION:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusRegenerationFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SPEED:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusSpeedFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SHIELD:
                // Shield and stun show a fixed phrase without the number. By this point the value
                // is already known to be non-zero, and the Max > 0 test further hides it when the
                // maximum is zero or negative.
                return model.Value.Range.Max > 0 ? Localization.Get("SkillActionInfoStatusShield") : null;
            case SkillActionStatus.Type.TYPE_STUN:
                return model.Value.Range.Max > 0 ? Localization.Get("SkillActionInfoStatusStun") : null;
            case SkillActionStatus.Type.TYPE_FIRE_AFFINITY:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusFireAffinityFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_WATER_AFFINITY:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusWaterAffinityFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_NATURE_AFFINITY:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusNatureAffinityFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_METAL_AFFINITY:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMetalAffinityFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_LIGHT_AFFINITY:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusLightAffinityFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_MELEE_CRIT_CHANCE:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMeleeCritChanceFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_MELEE_CRIT_MULTIPLIER:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMeleeCritMultiplierFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_MELEE_DODGE_CHANCE:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMeleeDodgeChanceFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_MELEE_MISS_CHANCE:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMeleeMissChanceFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_MELEE_REFLECT_DAMAGE:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMeleeReflectDamageFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_MELEE_REFLECT_DAMAGE_PERCENT:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMeleeReflectDamagePercentFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_MELEE_REFLECT_HEAL:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMeleeReflectHealFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_MELEE_REFLECT_HEAL_PERCENT:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMeleeReflectHealPercentFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SPELL_CRIT_CHANCE:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusSpellCritChanceFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SPELL_CRIT_MULTIPLIER:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusSpellCritMultiplierFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SPELL_DODGE_CHANCE:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusSpellDodgeChanceFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SPELL_MISS_CHANCE:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusSpellMissChanceFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SPELL_REFLECT_DAMAGE:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusSpellReflectDamageFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SPELL_REFLECT_DAMAGE_PERCENT:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusSpellReflectDamagePercentFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SPELL_REFLECT_HEAL:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusSpellReflectHealFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_SPELL_REFLECT_HEAL_PERCENT:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusSpellReflectHealPercentFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_MELEE_RUNE_MULTIPLIER:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusMeleeRuneMultiplerFormat",
                                                   valueInfo, model.StatusData.modifier);
            case SkillActionStatus.Type.TYPE_DEFENSE_RUNE_MULTIPLIER:
                return GetModifiedStatusActionInfo("SkillActionInfoStatusDefenseRuneMultiplerFormat",
                                                   valueInfo, model.StatusData.modifier);
            }

            // Unlisted status types return null and are left out of the list.
            return null;
        }

        /// <summary>
        /// Appends a suffix to the base key according to the modifier. For example, the armor key
        /// with MODIFIER_PERCENT becomes "SkillActionInfoStatusArmorFormatPercent". An unlisted
        /// modifier leaves the base key unchanged, so that key must exist in the localization on
        /// its own.
        /// </summary>
        private string GetModifiedStatusActionInfo(string key, string value, SkillActionStatus.Modifier modifier)
        {
            key += modifier == SkillActionStatus.Modifier.MODIFIER_ADD ? "Add" :
                   modifier == SkillActionStatus.Modifier.MODIFIER_PERCENT ? "Percent" :
                   modifier == SkillActionStatus.Modifier.MODIFIER_REPLACE ? "Replace" : string.Empty;

            return Localization.Format(key, value);
        }

        /// <summary>
        /// Returns null for a value that is not NonZero, which callers use to drop the whole line.
        /// The min/max comparison is made on the raw values before dividing, so equal bounds of 50
        /// with divisor 1 give "50", while 40 and 60 with divisor 2 go through the range format as
        /// 20 and 30.
        /// </summary>
        private string GetValueInfo(SkillActionValue value, Fixed divisor)
        {
            if (!value.NonZero)
            {
                return null;
            }

            if (value.Range.Min == value.Range.Max)
            {
                return Fixed.RoundToInt(value.Range.Min / divisor).ToString();
            }

            return Localization.Format("SkillActionInfoRangeFormat",
                                       Fixed.RoundToInt(value.Range.Min / divisor),
                                       Fixed.RoundToInt(value.Range.Max / divisor));
        }

        /// <summary>
        /// Includes the deferred action this context wraps, so the list shows every queued action
        /// of the same skill item in the order the character's collection holds them.
        /// </summary>
        private List<SkillActionModel> GetDeferredActionModels(int skillId)
        {
            return character.DeferredActions.Actions.
                Where(deferred => deferred.Model.PhaseModel.SkillModel.ItemId == skillId).
                Select(deferred => deferred.Model).ToList();
        }

        /// <summary>
        /// Same filter over the running actions, read fresh on each selection, so the list reflects
        /// the character's state at the moment Select is called.
        /// </summary>
        private List<SkillActionModel> GetActiveActionModels(int skillId)
        {
            return character.ActiveActions.
                Where(action => action.Model.PhaseModel.SkillModel.ItemId == skillId).
                Select(action => action.Model).ToList();
        }

        /// <summary>
        /// Color is set first, then the name (the item model's name used as a localization key) and
        /// the icon texture from the skill item.
        /// </summary>
        private void SetProperties(SkillItem skillItem)
        {
            SetColor(skillItem);
            Name = Localization.Get(skillItem.Model.ItemModel.name);
            Icon = skillItem.Icon.Icon;
        }

        /// <summary>
        /// Potions take their color from content data keyed by item id; every other skill type uses
        /// the color for its element's affinity.
        /// </summary>
        private void SetColor(SkillItem skillItem)
        {
            if (skillItem.Skill.Model.Data.type == Skill.Type.TYPE_POTION)
            {
                SetPotionColor(skillItem);    
            }
            else
            {
                Color = Colors.GetAffinityColor(skillItem.Skill.Model.Element);
            }
        }

        /// <summary>
        /// Builds the constant key from the prefix and the item model id, for example
        /// "POTION_COLOR_12" for id 12, and turns the returned numeric array into a Color.
        /// </summary>
        private void SetPotionColor(SkillItem skillItem)
        {
            List<double> colorData = PersistentSingleton<Service.ContentManager>.Instance.Content.GetNumericArrayConstant(PotionColorPrefix + skillItem.Model.ItemModel.id);
            Color = Colors.FromArray(colorData);
        }
    }
}
