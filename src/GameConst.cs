/*
 * Holds shared lives settings: the lives cap and lives granted per video.
 */
using UnityEngine;

public class GameConst
{
    public const int MaxLifeCount = 10;

    public const int WatchVideoGetLives = 3;
}
