/*
 * Declares game-wide enums for human tiers, job classes, playable and story characters, and weapon
 * types. It also declares small interfaces for objects that react to a scene load, carry out a
 * totem power, or move as cutscene actors. No logic lives here, so each enum's member order is its
 * integer value, and reordering members changes any stored or cast value. flamChar is the only
 * enum with an explicit start.
 */
using UnityEngine;

public enum HumanType
{
    None,
    Grunt,
    Elite,
    Titan
}

public interface NotifyOnSceneLoad
{
    void OnSceneLoad();
}

public interface TotemPowerEffect
{
    void DoEffect();
}

public interface cutsceneActor
{
    void MoveTo(Vector2 v, float speed);
}

public enum fjob
{
    NONE,
    Soldier,
    Swordsman,
    Archer,
    Medic,
    Thief,
    Warrior,
    Knight,
    Ranger,
    Nurse,
    Rogue,
    Champion,
    Swordmaster,
    Marksman,
    Healmaster,
    Assassin,
    Peasant,
    Ram,
    Cannoneer,
    Fighter,
    Chemist,
    Sabreur,
    Gunner,
    Valkyrie,
    Sentinel,
    Grenadier,
    Archknight,
    Peltast,
    Sharpshooter,
    Verutine,
    Nomad,
    BlkMark,
    Legionnaire,
    Bowman,
    Lord,
    Scout,
    Recon,
    Sleuth,
    Seer,
    Warden,
    Hoofram,
    Hornram,
    Assaultram,
    Guardram
}

public enum flamChar
{
    /// <summary>
    /// None is -1, so Logan is 0 and the rest count up from there; casting an index of 0 yields
    /// Logan, not None.
    /// </summary>
    None = -1,
    Logan,
    Orborel,
    Arberine,
    Hommel,
    Mott,
    Petra,
    Deliah,
    Bazu,
    Laibach,
    Hyacinth,
    Waldalla,
    Olin,
    Gregor,
    Felina,
    Sheep,
    Ruinnost,
    Byron,
    Roland,
    Veldgrin,
    Naawa,
    Ira,
    Fellow,
    Diofelo,
    Mirov,
    Yarrow,
    Spirit,
    Gladisonne,
    Senken
}

public enum storyCharacter
{
    Logan,
    Arberine,
    Hommel,
    Mott,
    Petra,
    Gregor,
    Hyacinth
}

public enum weaponType
{
    none,
    sword,
    spear,
    bow,
    knife,
    vial,
    gun,
    cannon,
    hammer,
    club,
    axe,
    shield
}
