namespace UI {
    /// <summary>
    /// None is 0, the default value; inserting a member shifts every later implicit value.
    /// </summary>
    public enum UIState {
        None,
        Arena,
        Countdown,
        Craft,
        Defeat,
        Dungeon,
        Equip,
        Gacha,
        Home,
        Inbox,
        Friends,
        Leaders,
        Loading,
        Map,
        Paused,
        Ranked,
        Quests,
        Salvage,
        Shop,
        Spells,
        Upgrade,
        Unranked,
        Victory,
        LevelUp,
        Story,
        Character,
        /// <summary>
        /// The previous state before any change: UIViewModel skips the fade-out wait for it.
        /// </summary>
        Unset = None
    }
}
