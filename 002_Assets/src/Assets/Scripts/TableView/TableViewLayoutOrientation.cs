/*
 * Lists the two directions a table view can lay out in: horizontal or vertical.
 */
namespace Assets.Scripts.TableView
{
    public enum TableViewLayoutOrientation
    {
        Horizontal,
        Vertical
    }
}
