/*
 * Enumerates enemy kinds; member order fixes each integer value, starting from zero at Soldier.
 */
using UnityEngine;
public enum EnemyType
{
    Soldier,
    Archer,
    Swordsman,
    Medic,
    Elite_Soldier,
    Elite_Archer,
    Elite_Swordsman,
    Stone_Knight,
    Coal_Knight,
    Krow,
    Dread_Knight,
    Gregor,
    Felina,
    Guy,
    Black_Mark,
    Black_Knight,
    Dummie,
    Thug,
    Lookout
}
