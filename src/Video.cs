/*
 * Serializable list of videos, one value for each video that can be passed to the boat room's
 * TurnTvOn.
 */
using System;

[Serializable]
public enum Video
{
    INTRO, CROCRO_POWER, MEETING_LISA, LISA_POWER, MEETING_BOBBY, BOBBY_POWER, MEETING_COOKI, COOKI_POWER, ENDING
}
