using UnityEngine;

/// <summary>
/// The fixed-position monster (type 4). BattleSystem.MarkMonter_B hands it the index of its spawn
/// position.
/// </summary>
public class Teki_1_E : MonoBehaviour
{
    public int Move_ID;
}
