/*
 * Names the start positions for legacy forms, numbered 0 to 6 in order.
 */
namespace ValleRia.LegacyForms
{
    public enum CSharpFormStartPosition
    {
        normal,
        centered,
        offscreen,
        maximized,
        full,
        lastknown,
        reset,
    }
}
