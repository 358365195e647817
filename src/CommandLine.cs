/// <summary>
/// Data model of a command line: a fixed-size socket array, null until filled, where each socket
/// holds an index and a block starting as EMPTY.
/// </summary>
public class CommandLine {
    public Socket[] sockets;
    public int length;

    public CommandLine(int size) {
        sockets = new Socket[size];
        length = size;
    }
}

public class Socket {
    public int index;
    public Block currentBlock = new Block(BlockType.EMPTY);
}
