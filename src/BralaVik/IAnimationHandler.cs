/*
 * Paired callbacks for entering and quitting a mask.
 */
namespace BralaVik
{
    public interface IAnimationHandler
    {
        void EnterMaskHandler();
        void QuitMaskHandler();
    }
}
