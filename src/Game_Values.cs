/*
 * Holds a reward amount, 50, as a static value shared game-wide.
 */
using UnityEngine;

public static class Game_Values
{
    public static int ad_reward = 50;
}
