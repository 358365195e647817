/*
 * One tutorial step: either a block type to place at a socket index, or, through the socket-only
 * constructor, a socket to highlight with block left at its default.
 */
using UnityEngine;

public class TutorialMovement {

    public TutorialMovement(BlockType block, int socket) {
        this.block = block;
        this.socket = socket;
    }

    public TutorialMovement(int socket) {
        this.highlight = true;
        this.socket = socket;
    }

    public BlockType block { get; private set; }
    public int socket { get; private set; }
    public bool highlight { get; private set; }

    public override string ToString() {
        return "block: " + block + ", socket: " + socket + ", highlight: " + highlight;
    }
}
