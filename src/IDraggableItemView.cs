/// <summary>
/// View for a draggable item that stores a line number and reports whether it is being dragged.
/// </summary>
public interface IDraggableItemView : IView
{
    int GetLine();
    void SetLine(int line);
    bool IsDragging();
}
