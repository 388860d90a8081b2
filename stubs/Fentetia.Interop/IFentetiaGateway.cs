// Stand-in for the audio service's interop: the gateway members that the demo calls.
namespace Fentetia.Interop
{
    /// <summary>
    /// The audio service's gateway: the active profile, the enable state and demo mode.
    /// </summary>
    public interface IFentetiaGateway
    {
        /// <summary>
        /// The gateway's interface version, which the program checks before using it.
        /// </summary>
        int Version { get; }

        int ActiveProfile { get; }

        bool IsFentetiaEnabled { get; set; }

        /// <summary>
        /// Enters demo mode, if not in it yet, and applies the given profile and enable state.
        /// </summary>
        void SetDemoProfileAndEnable(int profile, bool enable);

        /// <summary>
        /// Puts the user's profile and enable state back and leaves demo mode; does nothing
        /// outside demo mode.
        /// </summary>
        void RevertFromDemoMode();

        /// <summary>
        /// Reverts demo mode, also when it was left on by an earlier run.
        /// </summary>
        void ForceRevertFromDemoMode();
    }
}
