using UnityEngine;

/// <summary>
/// The player object's script. BattleSystem only looks it up.
/// </summary>
public class Player : MonoBehaviour
{
}
