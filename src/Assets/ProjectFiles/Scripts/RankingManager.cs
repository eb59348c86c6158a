/*
 * Declares only a private Player struct holding a level field.
 */
using UnityEngine;

public class RankingManager : MonoBehaviour
{
    private struct Player
    {
        int level;
    };
}
