/*
 * Holds the PlayerData asset set in the Inspector for this object.
 */
using UnityEngine;

public class PlayerType : MonoBehaviour
{
    public PlayerData MyPlayerType;
}
