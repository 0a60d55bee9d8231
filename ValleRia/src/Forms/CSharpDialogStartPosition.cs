/*
 * Names the start positions available when a dialog opens.
 */
namespace ValleRia.Forms
{
    public enum CSharpDialogStartPosition
    {
        centered,
        centeredToScreen,
        lastknown,
    }
}
