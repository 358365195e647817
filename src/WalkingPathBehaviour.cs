/*
 * Shows one grid tile's walking-path marker, driven by the WalkingPathInfo passed to
 * DisplayWalkingPath: a direction arrow, an optional multiplier badge, and a red tint for losing
 * steps. The Animator shows and hides the marker through the ShowPath bool and plays the island
 * entrance through the Appear trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class WalkingPathBehaviour: MonoBehaviourView
{
    public Sprite pathUp;
    public Sprite pathRight;
    public Sprite pathDown;
    public Sprite pathLeft;

    public Sprite pathJumpUp;
    public Sprite pathJumpDown;
    public Sprite pathJumpLeft;
    public Sprite pathJumpRight;

    public Sprite pathMulti1;
    public Sprite pathMulti2;
    public Sprite pathMulti3;
    public Sprite pathMulti4;
    public Sprite pathMulti5;

    public Sprite pathAbility;

    public SpriteRenderer walkingPath;
    public SpriteRenderer walkingPathMultiplier;

    protected Animator animator;

    /// <summary>
    /// Lookups from direction to sprite, built in Awake from the inspector sprites: one for normal
    /// steps and one for jumps.
    /// </summary>
    private Dictionary<Direction, Sprite> pathDictionary;
    private Dictionary<Direction, Sprite> jumpPathDictionary; 

    /// <summary>
    /// Parameter hash computed once and reused by every show and hide.
    /// </summary>
    private static readonly int HASH_SHOW_PATH = Animator.StringToHash("ShowPath");

    public void Awake()
    {
        pathDictionary = GeneratePathDictionary(pathUp, pathRight, pathDown, pathLeft);
        jumpPathDictionary = GeneratePathDictionary(pathJumpUp, pathJumpRight, pathJumpDown, pathJumpLeft);
        animator = GetComponent<Animator>();
    }

    public void DisplayIsland()
    {
        animator.SetTrigger("Appear");
    }

    public void DisplayWalkingPath(WalkingPathInfo info)
    {
        // A direction outside the four keys makes the lookup throw. An unassigned sprite yields
        // null, which leaves the tile unchanged and does not touch the animator.
        var sprite = GetSpriteForCommand(info.Direction, info.Command);
        if (sprite != null)
        {
            walkingPath.sprite = sprite;

            if (info.ShouldShowMultiplier)
            {
                walkingPathMultiplier.enabled = true;
                walkingPathMultiplier.sprite = GetMultiplierSprite(info.Multiplier);
            }
            else
            {
                walkingPathMultiplier.enabled = false;
            }

            // Losing steps turn both renderers red. If the step is also an ability, the badge is
            // forced on and shows the ability icon in place of any multiplier.
            if (Block.IsLosingCondition(info.Command))
            {
                walkingPath.color = Color.red;
                walkingPathMultiplier.color = Color.red;
                if (info.IsAbility)
                {
                    walkingPathMultiplier.enabled = true;
                    walkingPathMultiplier.sprite = pathAbility;
                }
            }
            else
            {
                // Colors are reset on every non-losing display because a renderer may still be red
                // from an earlier losing step.
                walkingPath.color = Color.white;
                walkingPathMultiplier.color = Color.white;
            }

            animator.SetBool(HASH_SHOW_PATH, true);
        }
    }

    private void Update()
    {
        // While the badge is visible, it is turned to face the main camera each frame.
        if(walkingPathMultiplier != null && walkingPathMultiplier.enabled)
        {
            walkingPathMultiplier.transform.LookAt(Camera.main.transform);
        }
    }

    public void HideWalkingPath()
    {
        if (walkingPathMultiplier != null)
        {
            walkingPathMultiplier.enabled = false;
        }
        walkingPath.sprite = null;
        animator.SetBool(HASH_SHOW_PATH, false);
    }

    public void PlayAudioIslandAppearing()
    {
        gameObject.GetComponent<AudioSource>().Play();
    }

    private Sprite GetSpriteForCommand(Direction direction, Command command)
    {
        return command == Command.JUMP ? jumpPathDictionary[direction] : pathDictionary[direction];
    }

    private static Dictionary<Direction, Sprite> GeneratePathDictionary(Sprite pathUp, Sprite pathRight, Sprite pathDown,
        Sprite pathLeft)
    {
        var dictionary = new Dictionary<Direction, Sprite>();
        dictionary.Add(Direction.UP, pathUp);
        dictionary.Add(Direction.RIGHT, pathRight);
        dictionary.Add(Direction.DOWN, pathDown);
        dictionary.Add(Direction.LEFT, pathLeft);

        return dictionary;
    }

    /// <summary>
    /// Values 1 to 5 pick the matching badge; any other value, such as 0 or 6, falls back to the
    /// first one.
    /// </summary>
    private Sprite GetMultiplierSprite(int multiplier)
    {
        switch (multiplier)
        {
            case 1: return pathMulti1;
            case 2: return pathMulti2;
            case 3: return pathMulti3;
            case 4: return pathMulti4;
            case 5: return pathMulti5;
        }

        return pathMulti1;
    }

    /// <summary>
    /// Only a collider with a GameCharacterView in its parent chain fires the effect. The search
    /// includes inactive children and plays the first ParticleSystem it finds.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.GetComponentInParent<GameCharacterView>() != null)
        {
            GetComponentInChildren<ParticleSystem>(true).Play();
        }
    }
}
