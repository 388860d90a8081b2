// Stand-in for the audio service (a device service that can't be had here): it keeps the
// active profile, the enable state and demo mode in memory.

namespace Fentetia.Interop
{
    public class FentetiaGateway : IFentetiaGateway
    {
        private int activeProfile;
        private bool isEnabled = true;
        private bool isInDemoMode;
        private int userProfile;
        private bool userEnabled;

        public int Version
        {
            get { return 1; }
        }

        public int ActiveProfile
        {
            get { return this.activeProfile; }
        }

        public bool IsFentetiaEnabled
        {
            get { return this.isEnabled; }
            set
            {
                // A cue stores the enable state before applying it, so the user's state is
                // remembered here too.
                this.EnterDemoMode();
                this.isEnabled = value;
            }
        }

        public void SetDemoProfileAndEnable(int profile, bool enable)
        {
            this.EnterDemoMode();
            this.activeProfile = profile;
            this.isEnabled = enable;
        }

        public void RevertFromDemoMode()
        {
            if (this.isInDemoMode)
            {
                this.activeProfile = this.userProfile;
                this.isEnabled = this.userEnabled;
                this.isInDemoMode = false;
            }
        }

        public void ForceRevertFromDemoMode()
        {
            // Nothing outlives a run here, so there is no earlier demo state to force back.
            this.RevertFromDemoMode();
        }

        private void EnterDemoMode()
        {
            if (!this.isInDemoMode)
            {
                this.userProfile = this.activeProfile;
                this.userEnabled = this.isEnabled;
                this.isInDemoMode = true;
            }
        }
    }
}
