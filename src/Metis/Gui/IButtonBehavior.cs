/*
 * Hover and click callbacks; GuiLibrary's MenuOption recolors its label and picks.
 */
namespace Metis.Gui
{
    public interface IButtonBehavior
    {
        void OnClick();
        void OnEnter();
        void OnExit();
        void WhileHovering();
        void WhileNotHovering();
    }
}
