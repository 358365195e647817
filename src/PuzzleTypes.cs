/*
 * Shared enums and data for the puzzle: movement directions, character commands and outcomes,
 * playable characters, command-line block kinds, builder and chest states, draggable kinds, and
 * the stages of a level's start-up sequence. It also holds the per-character animation timings.
 */
using System;
using UniRx;
using UnityEngine;

public enum Direction
{
    UP,
    DOWN,
    LEFT,
    RIGHT
}

public enum Command
{
    WALK,
    JUMP,
    WIN,
    LOST,
    STUCK,
    SINK,
    END,
    RESTART,
    SHORTCUT,
    BURY,
    UNLOCK_OBSTACLE,
    SLIDE,
    CROCRO_FIX_BRIDGE,
    WRONG_CHARACTER,
    USELESS_ABILITY
}

public enum CharacterType
{
    CROCRO,
    LISA,
    BOBBY, 
    COOKI
}

public enum BlockType
{
    /// <summary>
    /// Declared first, so EMPTY is the default value of any BlockType field.
    /// </summary>
    EMPTY,
    UP,
    DOWN,
    LEFT,
    RIGHT,
    JUMP_MODIFIER,
    /// <summary>
    /// Multipliers with factors 2 to 5 are consecutive values.
    /// </summary>
    MULTIPLIER_2,
    MULTIPLIER_3,
    MULTIPLIER_4,
    MULTIPLIER_5,
    CROCRO_ABILITY,
    LISA_ABILITY,
    BOBBY_ABILITY,
    COOKI_ABILITY
}

public enum BuilderState
{
    HIDDEN,
    NEW,
    REGULAR
}

public enum Draggable
{
    CHARACTER,
    GOAL
}

public enum ChestState
{
    OPENED,
    CLOSED,
    INVISIBLE
}

public enum GameEventType
{
    INITIAL,
    SHOW_CHARACTER_BUTTON,
    SCENE_TRANSITION,
    CAMERA_ANIMATION,
    ISLANDS_ANIMATION,
    FIRST_CHAR_MOVE,
    COMMAND_LINE_APPEARING,
    TUTORIAL_DISPLAYING,
    READY,
    WON,
    SHOW_WINPOPUP
}

/// <summary>
/// Serializable so these timing values can be set in the inspector on any component that holds the
/// struct.
/// </summary>
[Serializable]
public struct CharacterAnimationInfo
{
    public float walkTime;

    public float walkStartTimeOffset;
    
    public float walkEndTimeOffset;

    public float startJumpOffset;
    
    public float endJumpOffset;
    
    public float timeToJumpToTarget;
    
    public float startShortcutOffset;

    public float endShortcutOffset;
    
    public float timeToShortcutToTarget;

    public float timeToRotate;
    
    public float timeToDieAnimation;

    public float timeToFixBridgeAnimation;
}
