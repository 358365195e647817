/*
 * Models a command-line block as a block type plus an integer multiplier, and groups static
 * helpers that classify block types and commands as abilities, characters or losing outcomes. The
 * multiplier is set in one of two ways. The modifier-taking constructor and SetModifier both
 * derive it from the modifier through CalculateMultiplierValue. The other constructors set it
 * directly and leave modifier at the enum's default value.
 */
using System;
using UnityEngine;

public class Block
{
    /// <summary>
    /// The multiplier is taken as given, and modifier keeps its default, so the two values need not
    /// agree on blocks built this way.
    /// </summary>
    public Block(BlockType blockType, int multiplier)
    {
        this.blockType = blockType;
        this.multiplier = multiplier;
    }

    public Block(BlockType blockType)
    {
        this.blockType = blockType;
        multiplier = 1;
    }

    public Block(BlockType blockType, BlockType modifier)
    {
        this.modifier = modifier;
        this.blockType = blockType;
        // For example, a MULTIPLIER_3 modifier yields a multiplier of 3.
        multiplier = CalculateMultiplierValue(modifier);
    }

    public BlockType blockType { get; private set; }
    public int multiplier { get; private set; }
    public BlockType modifier { get; private set; }

    /// <summary>
    /// Setting a modifier always recomputes the multiplier, which overwrites any value passed to
    /// the explicit-multiplier constructor.
    /// </summary>
    public void SetModifier(BlockType modifier)
    {
        this.modifier = modifier;
        multiplier = CalculateMultiplierValue(modifier);
    }

    public static bool IsCommandAnAbility(Command command)
    {
        return command.IsIn(Command.CROCRO_FIX_BRIDGE, Command.UNLOCK_OBSTACLE, 
                Command.USELESS_ABILITY, Command.WRONG_CHARACTER);
    }

    /// <summary>
    /// Only MULTIPLIER_2 through MULTIPLIER_5 raise the value. Any other type, such as an ability
    /// block type, falls back to 1.
    /// </summary>
    private int CalculateMultiplierValue(BlockType blocktype)
    {
        switch (blocktype)
        {
            case BlockType.MULTIPLIER_2:
                return 2;
            case BlockType.MULTIPLIER_3:
                return 3;
            case BlockType.MULTIPLIER_4:
                return 4;
            case BlockType.MULTIPLIER_5:
                return 5;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Any block type other than the four ability types throws, so callers should check
    /// IsBlockTypeAnAbility first.
    /// </summary>
    public static CharacterType BlockTypeToCharacterType(BlockType blockType)
    {
        switch (blockType)
        {
            case BlockType.CROCRO_ABILITY:
                return CharacterType.CROCRO;
            case BlockType.BOBBY_ABILITY:
                return CharacterType.BOBBY;
            case BlockType.COOKI_ABILITY:
                return CharacterType.COOKI;
            case BlockType.LISA_ABILITY:
                return CharacterType.LISA;
            default:
                throw new Exception("Unknown block type: " + blockType + ", to character type");
        }
    }

    public static bool IsBlockTypeAnAbility(BlockType type)
    {
        return type.IsIn(BlockType.BOBBY_ABILITY, BlockType.COOKI_ABILITY, BlockType.CROCRO_ABILITY, BlockType.LISA_ABILITY);
    }

    /// <summary>
    /// Infinite is the exact complement of ability: every non-ability block type counts as
    /// infinite, and the four ability types do not.
    /// </summary>
    public static bool IsBlockInfinite(BlockType type)
    {
        return !IsBlockTypeAnAbility(type);
    }

    /// <summary>
    /// WRONG_CHARACTER and USELESS_ABILITY appear both here and in IsCommandAnAbility, so a command
    /// can be an ability and a losing condition at once.
    /// </summary>
    public static bool IsLosingCondition(Command command)
    {
        return command.IsIn(Command.STUCK, Command.SINK, Command.BURY, Command.WRONG_CHARACTER, Command.LOST, Command.USELESS_ABILITY);
    }
}
