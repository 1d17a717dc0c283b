/*
 * Abstract policy that decides whether a video may show and records each display.
 */
namespace peldador.Ads {
    public abstract class BaseVideoCooldownManager {
        public abstract bool CanShow(IVideoProvider videoProvider);
        public abstract void RegisterDisplay(IVideoProvider videoProvider);
    }
}
